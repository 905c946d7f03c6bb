using System;
using System.Text;

/// <summary>
/// Parses the Names table of a TrueType file and returns the font name.
/// </summary>
internal sealed class FontNameTable: OpenTypeTable
{
	public string FamilyName = string.Empty;
	public string SubfamilyName = string.Empty;
	public string FullName = string.Empty;

	public ushort Format;
	public ushort RecordCount;
	public ushort StringOffset;
	private byte[] headerData;

	public FontNameTable(TrueTypeFontItem font): base(font, ApiName.GetConst(ApiName.NAME_ID))
	{
		ParseNameTable();
	}

	public void ParseNameTable()
	{
		try
		{
			//Copy the available data into a buffer.
			this.headerData = new byte[TableLocator.GetHeaderSize()];
			Buffer.BlockCopy(BigEndianReader.GetBase().Bytes, TableLocator.OffsettBase, this.headerData, 0, TableLocator.HeaderSize);

			this.Format = BigEndianReader.ReadUShort();  //format
			this.RecordCount = BigEndianReader.ReadUShort();  //count
			this.StringOffset = BigEndianReader.ReadUShort();  //stringOffset

			for (int record = 0; record < this.RecordCount; record++)
			{
				NameRecord nameRecord = ReadNameRecord();
				byte[] data = new byte[nameRecord.Length];
				Buffer.BlockCopy(BigEndianReader.GetBase().Bytes, TableLocator.OffsettBase + this.StringOffset + nameRecord.Offset, data, 0, nameRecord.Length);

				//Platform ID = 0 or 3, language = English (US).
				if ((nameRecord.PlatformId == 0 || nameRecord.PlatformId == 3))
				{
					if (nameRecord.NameId == 1 && nameRecord.LanguageId == 1033 && string.IsNullOrEmpty(this.FamilyName))
					{
						this.FamilyName = Encoding.BigEndianUnicode.GetString(data, 0, data.Length);
					}

					if (nameRecord.NameId == 2 && nameRecord.LanguageId == 1033 && string.IsNullOrEmpty(this.SubfamilyName))
					{
						this.SubfamilyName = Encoding.BigEndianUnicode.GetString(data, 0, data.Length);
					}

					if (nameRecord.NameId == 4 && nameRecord.LanguageId == 1033 && string.IsNullOrEmpty(this.FullName))
					{
						this.FullName = Encoding.BigEndianUnicode.GetString(data, 0, data.Length);
					}
				}
			}

			Assertions.Assert(string.IsNullOrEmpty(this.FamilyName) == false);  //Full font name is optional.
		}
		catch (Exception e)
		{
			throw new InvalidOperationException(ProblemsDuringPrinting.GetInvalidTrueTypeFileProblem(), e);
		}
	}


	private NameRecord ReadNameRecord()
	{
		NameRecord result = new NameRecord();
		result.PlatformId = BigEndianReader.ReadUShort();
		result.EncodingId = BigEndianReader.ReadUShort(); 
		result.LanguageId = BigEndianReader.ReadUShort();
		result.NameId = BigEndianReader.ReadUShort();
		result.Length = BigEndianReader.ReadUShort();
		result.Offset = BigEndianReader.ReadUShort();
		return result;
	}

	private sealed class NameRecord
	{
		public ushort PlatformId;
		public ushort EncodingId;
		public ushort LanguageId;
		public ushort NameId;
		public ushort Length;
		public ushort Offset;
	}
}
