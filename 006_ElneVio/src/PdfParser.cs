/*
 * Parses PDF syntax from a lexer into document objects: primitive values, arrays, dictionaries,
 * streams, indirect objects, cross-reference tables and streams, trailers and PDF dates.
 * ReadObject is the main entry for one indirect object. It positions the lexer through the
 * document's xref table, dispatches on the first token, and for dictionaries checks for a
 * following stream. Arrays and dictionaries are built by Scan, which pushes parsed items onto a
 * shared ObjectStack until the closing symbol; the caller then pops the items pushed since it
 * started. ReadCrossReference locates startxref, follows the Prev chain of trailers to fill the
 * xref table, and falls back to a full rescan if that fails. Byte offsets of every "endobj"
 * keyword are cached lazily from the raw file bytes, so SetFileBytes must be called before any
 * path that needs them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using PdfEdit.Pdf.IO;
using PdfEdit.Pdf.Advanced;
using PdfEdit.Pdf;

/// <summary>
/// Implements parsing of primitive objects.
/// </summary>
internal sealed class PdfParser
{
    /// <summary>
    /// Raw file bytes, set through SetFileBytes; the lazy "endobj" offset index is built from this
    /// array.
    /// </summary>
    byte[] pdf;
    /// <summary>
    /// Ascending byte offsets of every "endobj" occurrence in pdf, built once on first use and then
    /// reused by ReadObject and CalcStreamOffset.
    /// </summary>
    List<int> endObjPositions;
    readonly PdfDocument document;
    readonly Lexer lexer;
    /// <summary>
    /// Operand stack shared by Scan, ReadArray and ReadDictionary; nested containers push and pop
    /// on the same stack, so each reader only pops what was pushed after its own starting level.
    /// </summary>
    readonly ObjectStack stack;

    /// <summary>
    /// Gives the parser its own Lexer over the given stream, independent of any lexer the document
    /// holds.
    /// </summary>
    public PdfParser(PdfDocument document, Stream pdfInput)
    {
        this.document = document;
        this.lexer = new Lexer(pdfInput);
        this.stack = new ObjectStack();
    }

    /// <summary>
    /// Shares the document's lexer, so every position change made here also moves the document's
    /// lexer.
    /// </summary>
    public PdfParser(PdfDocument document)
    {
        this.document = document;
        this.lexer = document.Internal_Lexer;
        this.stack = new ObjectStack();
    }

    /// <summary>
    /// Returns -1 and leaves the lexer untouched when the ID is not in the xref table or its
    /// position is -1; otherwise moves the lexer to the object's offset and returns that offset.
    /// </summary>
    public int SeekToObject(PdfObjectID objectID)
    {
        PdfReference reference = document.xrefTable[objectID];
        int position = reference == null ? -1 : reference.Position;
        if (position == -1)
            return position;
        return lexer.Position = position;
    }

    /// <summary>
    /// Gets the current symbol of the lexer.
    /// </summary>
    public Symbol CurrentSymbol()
    {
        return lexer.Symbol;
    }

    /// <summary>
    /// Gets the whole PDF raw data, needed for Stream.Length.
    /// </summary>
    public byte[] GetFileBytes()
    {
        return this.pdf;
    }

    /// <summary>
    /// Sets the whole PDF raw data.
    /// </summary>
    public void SetFileBytes(byte[] value)
    {
        this.pdf = value;
    }

    /// <summary>
    /// Reads the object ID at the specified position.
    /// </summary>
    public PdfObjectID ReadObjectId(int position)
    {
        // Expects the "n g" header of an indirect object at position; for "12 0 obj" this yields
        // ID (12, 0) and leaves the lexer just before "obj".
        lexer.Position = position;
        int objectNumber = ReadInteger();
        int generationNumber = ReadInteger();
        return new PdfObjectID(objectNumber, generationNumber);
    }

    /// <summary>
    /// Collects every offset of "endobj" starting at startIndex by calling FindPatternCore
    /// repeatedly and restarting one byte after each hit; the result is therefore sorted ascending.
    /// </summary>
    List<int> GetOccurenceIndices(byte[] bytes, int startIndex)
    {
        var indexList = new List<int>();
        int index = startIndex;
        byte[] search = System.Text.Encoding.ASCII.GetBytes("endobj");
        while (index > -1)
        {
            index = FindPatternCore(bytes, index, search);
            if (index != -1)
            {
                indexList.Add(index);
                index++;
            }
        }
        return indexList;
    }

    /// <summary>
    /// Naive byte search: compares the first byte, then the remaining bytes one by one, and returns
    /// the first matching start offset at or after startIndex, or -1.
    /// </summary>
    int FindPatternCore(byte[] bytes, int startIndex, byte[] pattern)
    {
        int maxIndex = bytes.Length - pattern.Length;
        byte first = pattern[0];

        for (; startIndex < maxIndex; startIndex++)
        {
            if (bytes[startIndex] == first)
            {
                for (int i = 1; i < pattern.Length; i++)
                {
                    if (bytes[startIndex + i] != pattern[i])
                        break;
                    if (i == pattern.Length - 1)
                        return startIndex;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Reads the object with specified objectID.
    /// </summary>
    public PdfObject ReadObject(PdfObject pdfObject, PdfObjectID objectID, bool includeReferences, bool fromObjectStream)
    {
        int objectNumber = objectID.ObjectNumber;
        int generationNumber = objectID.GenerationNumber;
        // Indirect objects read from the file start with a header and end with endobj; objects
        // inside an object stream have neither, so this block and the later Obj/EndObj checks are
        // skipped for them.
        if (!fromObjectStream)
        {
            if (SeekToObject(objectID) == -1)
            {
                // When the object cannot be located, the lexer position is left where it was and
                // the next "endobj" offset after it is looked up in the cached index.
                int pos2 = lexer.Position;

                if (endObjPositions == null)
                    endObjPositions = GetOccurenceIndices(pdf, 0);
                int val = -1;
                for (int i = 0; i < endObjPositions.Count; i++)
                {
                    if (endObjPositions[i] > pos2)
                    {
                        val = endObjPositions[i];
                        break;
                    }
                }
                // The result is the distance from the advanced lexer position to that next endobj
                // offset, wrapped as an integer object instead of a parsed object.
                lexer.Position += 2;
                return new PdfIntegerObject(val - lexer.Position);
            }

            // Move behind \obj
            objectNumber = ReadInteger();
            generationNumber = ReadInteger();
        }

        // The numbers read from the header only move the lexer past it; the requested objectID is
        // what gets assigned to the result.
        objectNumber = objectID.ObjectNumber;
        generationNumber = objectID.GenerationNumber;

        if (!fromObjectStream)
        {
            ReadSymbol(Symbol.Obj);
        }

        // Remember if pdfObject is a dictionary because is can becom a stream.
        bool isDictionary = false;
        Symbol startSymbol = ScanNextToken();
        switch (startSymbol)
        {
            case Symbol.BeginArray:
                // A caller-supplied object is filled in place; it must be of the matching type or
                // the cast throws.
                var pdfArray = pdfObject == null ? new PdfArray(document) : (PdfArray)pdfObject;
                pdfObject = ReadArray(pdfArray, includeReferences);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                break;

            case Symbol.BeginDictionary:
                var pdfDictionary = pdfObject == null ? new PdfDictionary(document) : (PdfDictionary)pdfObject;
                isDictionary = true;
                pdfObject = ReadDictionary(pdfDictionary, includeReferences);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                break;
            case Symbol.Null:
                pdfObject = new PdfNullObject(document);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            // An empty body ("n g obj endobj") becomes a null object; endobj has already been
            // consumed here, so it is not read again.
            case Symbol.EndObj:
                pdfObject = new PdfNullObject(document);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                return pdfObject;

            case Symbol.Boolean:
                // The boolean is true only when the token equals "True" ignoring case, so "true"
                // yields true and anything else yields false.
                pdfObject = new PdfBooleanObject(document, String.Compare(lexer.Token, bool.TrueString, StringComparison.OrdinalIgnoreCase) == 0);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.Integer:
                pdfObject = new PdfIntegerObject(document, lexer.TokenToInteger);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.UInteger:
                pdfObject = new PdfUIntegerObject(document, lexer.TokenToUInteger);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.Real:
                pdfObject = new PdfRealObject(document, lexer.TokenToReal);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.HexString:
                pdfObject = new PdfStringObject(document, lexer.Token, StringFlags.HexLiteral);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.UnicodeHexString:
                pdfObject = new PdfStringObject(document, lexer.Token, StringFlags.HexLiteral | StringFlags.Unicode);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.UnicodeString:
                pdfObject = new PdfStringObject(document, lexer.Token, StringFlags.Unicode);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.String:
                pdfObject = new PdfStringObject(document, lexer.Token);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.Name:
                pdfObject = new PdfNameObject(document, lexer.Token);
                pdfObject.SetObjectID(objectNumber, generationNumber);
                if (!fromObjectStream)
                {
                    ReadSymbol(Symbol.EndObj);
                }

                return pdfObject;

            case Symbol.Keyword:
                Assertions.HandleUnexpectedToken(lexer.Token);
                break;

            default:
                Assertions.HandleUnexpectedToken(lexer.Token);
                break;
        }

        // Is dictionary part of a stream?
        startSymbol = ScanNextToken();
        if (startSymbol == Symbol.BeginStream)
        {
            PdfDictionary streamDictionary = (PdfDictionary)pdfObject;
            // The length is resolved before reading, and may itself require reading another
            // indirect object.
            int streamLength = GetStreamLength(streamDictionary);
            Assertions.Assert(isDictionary, "That was unexpected.");
            byte[] value = lexer.ReadStream(CalcStreamOffset(), streamLength);
            // Length is overwritten with the byte count actually read, so later consumers see a
            // direct integer matching the stream data.
            streamDictionary.Elements[PdfDictionary.PdfStream.Keys.Length] = new PdfIntegerObject(value.Length);
            PdfDictionary.PdfStream stream = new PdfDictionary.PdfStream(value, streamDictionary);
            streamDictionary.Stream = stream;
            ReadSymbol(Symbol.EndStream);
            // Consumes the token after endstream, which is normally endobj.
            startSymbol = ScanNextToken();
        }
        return pdfObject;
    }

    /// <summary>
    /// Used for the xref stream, whose dictionary is read outside ReadObject; the lexer must
    /// already sit on the "stream" keyword, and the dictionary must not have a stream yet.
    /// </summary>
    void ReadStreamNormal(PdfDictionary dict)
    {
        Assertions.Assert(lexer.Symbol == Symbol.BeginStream);
        int streamLength = GetStreamLength(dict);
        byte[] value = lexer.ReadStream(CalcStreamOffset(), streamLength);
        PdfDictionary.PdfStream stream = new PdfDictionary.PdfStream(value, dict);
        dict.Elements[PdfDictionary.PdfStream.Keys.Length] = new PdfIntegerObject(value.Length);

        Assertions.Assert(dict.Stream == null, "object has already a stream");
        dict.Stream = stream;
        ReadSymbol(Symbol.EndStream);
        ScanNextToken();
    }

    /// <summary>
    /// Returns the offset of the first cached "endobj" strictly after the current lexer position,
    /// or -1 if none follows; this value is passed to lexer.ReadStream alongside the length.
    /// </summary>
    int CalcStreamOffset()
    {
        if (endObjPositions == null)
            endObjPositions = GetOccurenceIndices(pdf, 0);
        int val = -1;
        for (int i = 0; i < endObjPositions.Count; i++)
        {
            if (endObjPositions[i] > lexer.Position)
            {
                val = endObjPositions[i];
                break;
            }
        }
        return val;
    }

    /// <summary>
    /// Accepts only a direct integer or an indirect reference for Length; external streams (an F
    /// entry) and any other Length value throw.
    /// </summary>
    int GetStreamLength(PdfDictionary stream)
    {
        if (stream.Elements[PdfDictionary.PdfStream.Keys.F] != null)
            throw new NotImplementedException("External streams not implemented yet.");

        PdfItem obj = stream.Elements[PdfDictionary.PdfStream.Keys.Length];
        if (obj is PdfInteger)
            return Convert.ToInt32(obj);
        PdfReference reference = obj as PdfReference;
        if (reference != null)
        {
            // Reading the referenced length object moves the lexer, so the position and symbol are
            // saved and restored to continue right after the "stream" keyword.
            var state = SaveState();
            PdfObject pdfObject = ReadObject(null, reference.ObjectID, false, false);
            RestoreState(state);
            int length = ((PdfIntegerObject)pdfObject).Value;
            // Replace the Length reference with its value
            stream.Elements[PdfDictionary.PdfStream.Keys.Length] = new PdfInteger(length);
            return length;
        }
        throw new InvalidOperationException("Invalid stream length.");
    }

    /// <summary>
    /// Reads an array.
    /// </summary>
    public PdfArray ReadArray(PdfArray array, bool includeReferences)
    {
        // The caller must already have scanned the "[" token; Scan then reads up to and including
        // the matching "]".
        Assertions.Assert(CurrentSymbol() == Symbol.BeginArray);

        if (array == null)
            array = new PdfArray(document);

        int startStackLevel = stack.Count();
        Scan(Symbol.EndArray);

        // Pop all tokens off the stack until we reach the stack level at the beginning.
        int count = stack.Count() - startStackLevel;
        var items = stack.TopObjects(startStackLevel, count);
        stack.PopObject(count);

        for (var i = 0; i < count; i++)
        {
            var item = items[i];
            // References are resolved only when includeReferences is set; otherwise they stay as
            // PdfReference items.
            if (includeReferences && item is PdfReference)
                item = ReadValue((PdfReference)item, true);
            array.Elements.Add(item);
        }

        return array;
    }

    /// <summary>
    /// Reads a dictionary.
    /// </summary>
    internal PdfDictionary ReadDictionary(PdfDictionary dict, bool includeReferences)
    {
        // The caller must already have scanned "<<"; existing entries of a supplied dictionary are
        // cleared before filling, so it is fully replaced by the parsed content.
        Assertions.Assert(CurrentSymbol() == Symbol.BeginDictionary);

        if (dict == null)
            dict = new PdfDictionary(document);

        dict.ClearAll();

        // Pop all existing key/value pairs of the stack until we reach the stack level at the beginning.
        int startStackLevel = stack.Count();
        Scan(Symbol.EndDictionary);

        int count = stack.Count() - startStackLevel;
        // Keys and values alternate, so a well-formed dictionary always leaves an even number of
        // items.
        Assertions.Assert((count & 1) == 0);
        var items = stack.TopObjects(startStackLevel, count);
        stack.PopObject(count);

        // Items are taken pairwise: even indexes must be names and become keys; a later duplicate
        // key overwrites the earlier value.
        for (var i = 0; i < count; i += 2)
        {
            PdfItem item = items[i];
            if (!(item is PdfName))
                Assertions.ThrowParserException("Element name expected.");

            string key = item.ToString();
            item = items[i + 1];
            if (includeReferences && item is PdfReference)
                item = ReadValue((PdfReference)item, true);

            dict.Elements[key] = item;
        }
        return dict;
    }

    /// <summary>
    /// Pushes elements onto the stack until specified symbol is found.
    /// </summary>
    void Scan(Symbol symbol)
    {
        // Pushes each parsed value onto the stack and returns on the requested closing symbol;
        // reaching end of file first throws "Unbalanced brackets".
        PdfReference reference;
        Symbol currSymbol;
        while ((currSymbol = ScanNextToken()) != Symbol.Eof)
        {
            if (currSymbol == symbol)
                return;

            switch (currSymbol)
            {
                case Symbol.Null:
                    stack.PushObject(PdfNull.Value);
                    break;

                case Symbol.Boolean:
                    stack.PushObject(new PdfBoolean(lexer.TokenToBoolean));
                    break;

                case Symbol.Integer:
                    stack.PushObject(new PdfInteger(lexer.TokenToInteger));
                    break;

                case Symbol.UInteger:
                    stack.PushObject(new PdfUInteger(lexer.TokenToUInteger));
                    break;

                case Symbol.Real:
                    stack.PushObject(new PdfReal(lexer.TokenToReal));
                    break;

                case Symbol.String:
                    stack.PushObject(new PdfString(lexer.Token, StringFlags.Undefined));
                    break;

                case Symbol.UnicodeString:
                    stack.PushObject(new PdfString(lexer.Token, StringFlags.Unicode));
                    break;

                case Symbol.HexString:
                    stack.PushObject(new PdfString(lexer.Token, StringFlags.HexLiteral));
                    break;

                case Symbol.UnicodeHexString:
                    stack.PushObject(new PdfString(lexer.Token, StringFlags.HexLiteral | StringFlags.Unicode));
                    break;

                case Symbol.Name:
                    stack.PushObject(new PdfName(lexer.Token));
                    break;

                // R arrives after its two integers were already pushed: for "12 0 R" the stack top
                // is 0 and below it 12, giving ID (12, 0), and both integers are replaced by a
                // single item.
                case Symbol.R:
                    Assertions.Assert(stack.HeadObject(-1) is PdfInteger && stack.HeadObject(-2) is PdfInteger);
                    var objectID = new PdfObjectID(stack.GetInteger(-2), stack.GetInteger(-1));

                    reference = document.xrefTable[objectID];
                    if (reference == null)
                    {
                        // An unknown ID becomes a new reference at position 0 when the table
                        // allows new references; otherwise it becomes null.
                        if (document.xrefTable.AllowReferences())
                        {
                            // Reference is unknown, create a new one.
                            reference = new PdfReference(objectID, 0);
                            stack.ReplaceHeadObject(reference, 2);
                        }
                        else
                            stack.ReplaceHeadObject(PdfNull.Value, 2);
                    }
                    else
                    {
                        stack.ReplaceHeadObject(reference, 2);
                    }

                    break;

                // Nested containers are read recursively on the same stack; after the inner call
                // pops its items, exactly one item, the container, is pushed here.
                case Symbol.BeginArray:
                    var pdfArray = new PdfArray(document);
                    ReadArray(pdfArray, false);
                    stack.PushObject(pdfArray);
                    break;

                case Symbol.BeginDictionary:
                    var pdfDictionary = new PdfDictionary(document);
                    ReadDictionary(pdfDictionary, false);
                    stack.PushObject(pdfDictionary);
                    break;

                case Symbol.BeginStream:
                    throw new NotImplementedException();

                // Comments are skipped and push nothing.
                case Symbol.Comment:
                    break;

                default:
                    // After reporting an unexpected token, tokens are discarded up to the closing
                    // symbol and scanning ends, so the container keeps whatever was pushed before.
                    Assertions.HandleUnexpectedToken(lexer.Token);
                    MoveUpTo(symbol);
                    return;
            }
        }
        Assertions.ThrowParserException("Unbalanced brackets.");
    }

    /// <summary>
    /// Scans the next token.
    /// </summary>
    Symbol ScanNextToken()
    {
        return lexer.ScanNextToken();
    }

    /// <summary>
    /// Scans the next token.
    /// </summary>
    Symbol ScanNextToken(out string token)
    {
        Symbol symbol = lexer.ScanNextToken();
        token = lexer.Token;
        return symbol;
    }

    /// <summary>
    /// Throws away tokens until the specified symbol is found.
    /// </summary>
    Symbol MoveUpTo(Symbol symbol)
    {
        // For dictionaries recovery skips raw characters up to "endobj" rather than scanning
        // tokens, and still reports EndDictionary to the caller.
        if (symbol == Symbol.EndDictionary)
            return MoveUpTo("endobj", symbol);

        Symbol symbolFound;

        // Discards whole tokens until the wanted symbol or end of file; the found symbol is
        // returned so callers can tell them apart.
        do
        {
            symbolFound = ScanNextToken();
        }
        while ((symbolFound != symbol) && (symbolFound != Symbol.Eof));
        return symbolFound;
    }

    /// <summary>
    /// Throws away chars until the specified token is found.
    /// </summary>
    Symbol MoveUpTo(string pdfKeyword, Symbol symbol)
    {
        // matchPos counts how many leading characters of the keyword have matched so far; any
        // mismatch restarts the match at zero.
        int pattern_length = pdfKeyword.Length;

        // Match pattern against PDF raw data stream.
        int matchPos = 0;
        char pdfChar;
        while ((pdfChar = lexer.NextChar(true)) != char.MaxValue)
        {
            if (pdfChar == pdfKeyword[matchPos])
            {
                if (matchPos + 1 == pattern_length)
                {
                    // One more character after the keyword is consumed before returning.
                    lexer.NextChar(true); // Skip following whitespace.
                    return symbol;
                }
                else
                    matchPos++;
            }
            else
                matchPos = 0;
        }
        return Symbol.Eof;
    }

    /// <summary>
    /// Reads the header of an indirect object and assigns its ID to the object if one is given.
    /// </summary>
    void ReadObjectHeader(PdfObject pdfObject)
    {
        // Reads "n g obj"; the ID is assigned only when an object is given, otherwise the header
        // is just skipped.
        int objectNumber = ReadInteger();
        int generationNumber = ReadInteger();
        ReadSymbol(Symbol.Obj);
        if (pdfObject != null)
            pdfObject.SetObjectID(objectNumber, generationNumber);
    }

    PdfItem ReadValue(PdfReference reference, bool includeReferences)
    {
        throw new NotImplementedException(ResourceStrings.GetString(-1508998943));
    }

    /// <summary>
    /// Reads the next symbol and reports it if it is not the expected one.
    /// </summary>
    Symbol ReadSymbol(Symbol symbol)
    {
        // Before endstream, characters are skipped until the next non-whitespace character is 'e',
        // which passes over any stream bytes left after the read length.
        if (symbol == Symbol.EndStream)
        {
            // Skip everything up to the 'endstream' keyword.
            while (lexer.MoveToNonWhiteSpace() != 'e')
                lexer.NextChar(false);
        }
        Symbol current = lexer.ScanNextToken();
        if (symbol != current)
            Assertions.HandleUnexpectedToken(lexer.Token);
        return current;
    }

    /// <summary>
    /// Reads the next token and reports it if it is not the specified keyword.
    /// </summary>
    Symbol ScanKeyword(string keyword)
    {
        // Compares the token text, not the symbol, with the keyword; the symbol is returned either
        // way.
        Symbol symbol = lexer.ScanNextToken();
        if (keyword != lexer.Token)
            Assertions.HandleUnexpectedToken(lexer.Token);
        return symbol;
    }

    string ReadName()
    {
        string name;
        if (ScanNextToken(out name) != Symbol.Name)
            Assertions.HandleUnexpectedToken(name);
        return name;
    }

    /// <summary>
    /// Reads an integer, following an indirect reference if one is found.
    /// </summary>
    int ReadInteger(bool indirect)
    {
        // Only Integer is accepted directly, not UInteger or Real tokens; anything else is
        // reported and yields 0.
        Symbol symbol = lexer.ScanNextToken();
        if (symbol == Symbol.Integer)
            return lexer.TokenToInteger;

        if (symbol == Symbol.R)
        {
            // On R, an object header, an integer and endobj are read from the current position,
            // then the lexer is returned to where it stood after R.
            int position = lexer.Position;
            ReadObjectHeader(null);
            int value = ReadInteger();
            ReadSymbol(Symbol.EndObj);
            lexer.Position = position;
            return value;
        }

        Assertions.HandleUnexpectedToken(lexer.Token);
        return 0;
    }

    /// <summary>
    /// Reads an integer.
    /// </summary>
    int ReadInteger()
    {
        return ReadInteger(false);
    }

    /// <summary>
    /// Reads an object from the PDF raw stream directly.
    /// </summary>
    public static PdfObject ReadObjectFromDocument(PdfDocument document, PdfObjectID objectID)
    {
        // Builds a parser on the document's lexer and loads the whole raw text as bytes first,
        // because the endobj index used by ReadObject is built from those bytes.
        if (document == null)
            throw new ArgumentNullException("document");
        PdfParser parser = new PdfParser(document);
        // Code page 28591 is ISO-8859-1, which maps each character to one byte, so offsets in the
        // byte array match lexer positions.
        parser.SetFileBytes(Encoding.GetEncoding(28591).GetBytes(parser.lexer.ReadRawString(0, parser.lexer.PdfLength)));
        return parser.ReadObject(null, objectID, false, false);
    }

    /// <summary>
    /// Parse the object stream and add all compressed objects to internal document collections.
    /// </summary>
    internal void EnsureObjectStreamLoaded(PdfObjectID objectStreamID)
    {
        // The object stream's ID must already be in the xref table; a missing ID throws.
        Assertions.Assert(document.xrefTable.ObjectTable.ContainsKey(objectStreamID));

        PdfReference reference;
        if (!document.xrefTable.ObjectTable.TryGetValue(objectStreamID, out reference))
            throw new NotImplementedException("Must be an PdfObjectStreamXRefSection");

        // The object stream is read only once; constructing the PdfObjectStream is expected to
        // store itself in reference.Value, which the assertions check.
        if (reference.Value == null)
        {
            try
            {
                Assertions.Assert(document.xrefTable.Contains(reference.ObjectID));
                PdfObjectStream ostrm = new PdfObjectStream((PdfDictionary)ReadObject(null, reference.ObjectID, false, false));
                Assertions.Assert(ReferenceEquals(ostrm.Reference, reference));
                Assertions.Assert(ostrm.Reference.Value != null, "Still null after PdfObjectStream instantiation");
            }
            catch (Exception)
            {
                throw;
            }
        }
        Assertions.Assert(reference.Value != null);

        PdfObjectStream objectStream = reference.Value as PdfObjectStream;
        // A value loaded earlier as a plain dictionary is wrapped as an object stream here after
        // its Type name is checked.
        if (objectStream == null)
        {
            Assertions.Assert(((PdfDictionary)reference.Value).Elements.GetName(XRefStreamDictionary.Keys.Type) ==
              ResourceStrings.GetString(-1508998786));
            objectStream = new PdfObjectStream((PdfDictionary)reference.Value);
            Assertions.Assert(ReferenceEquals(objectStream.Reference, reference));
            Assertions.Assert(objectStream.Reference.Value != null, "Still null after PdfObjectStream instantiation");
        }
        Assertions.Assert(objectStream != null);

        if (objectStream == null)
            throw new Exception("Logical error - objectStream is null.");

        // Decoding registers the stream's compressed objects through the xref table.
        objectStream.DecodeStream(document.xrefTable);
    }

    /// <summary>
    /// Same loading steps as EnsureObjectStreamLoaded, but returns the reference for one compressed
    /// object, chosen by its index inside the object stream.
    /// </summary>
    internal PdfReference GetObjectStreamReference(PdfObjectID objectStreamID, int index)
    {
        Assertions.Assert(document.xrefTable.ObjectTable.ContainsKey(objectStreamID));

        PdfReference reference;
        if (!document.xrefTable.ObjectTable.TryGetValue(objectStreamID, out reference))
            throw new NotImplementedException("Must be an PdfObjectStreamXRefSection");

        if (reference.Value == null)
        {
            try
            {
                Assertions.Assert(document.xrefTable.Contains(reference.ObjectID));
                PdfObjectStream ostrm = new PdfObjectStream((PdfDictionary)ReadObject(null, reference.ObjectID, false, false));
                Assertions.Assert(ReferenceEquals(ostrm.Reference, reference));
                Assertions.Assert(ostrm.Reference.Value != null, "Still null after PdfObjectStream instantiation");
            }
            catch (Exception)
            {
                throw;
            }
        }
        Assertions.Assert(reference.Value != null);

        PdfObjectStream objectStream = reference.Value as PdfObjectStream;
        if (objectStream == null)
        {
            Assertions.Assert(((PdfDictionary)reference.Value).Elements.GetName(XRefStreamDictionary.Keys.Type) ==
              ResourceStrings.GetString(-1508998786));
            objectStream = new PdfObjectStream((PdfDictionary)reference.Value);
            Assertions.Assert(ReferenceEquals(objectStream.Reference, reference));
            Assertions.Assert(objectStream.Reference.Value != null, "Still null after PdfObjectStream instantiation");
        }
        Assertions.Assert(objectStream != null);

        if (objectStream == null)
            throw new Exception("Logical error - objectStream is null.");

        return objectStream.ReadObject(index);
    }

    internal PdfReference ReadReferenceAt(int id, int position)
    {
        // Reads a compressed object at an offset inside a decoded object stream; fromObjectStream
        // skips header and endobj handling.
        var objectID = new PdfObjectID(id);
        lexer.Position = position;
        return ReadObject(null, objectID, false, true).Reference;
    }

    /// <summary>
    /// Parses object IDs and corresponding position of compressed objects in the document.
    /// </summary>
    /// <param name="count">The number of compressed objects in the document.</param>
    /// <param name="first">The first object ID in the stream.</param>
    /// <returns></returns>
    internal int[][] ReadXRefPairs(int count, int first)
    {
        // count is rejected when negative or larger than the file length, which keeps the array
        // allocation bounded by the input size.
        if (count < 0 || count > lexer.PdfLength)
            throw new ArgumentOutOfRangeException("count");
        int[][] idxPos = new int[count][];
        for (int n = 0; n < count; n++)
        {
            int id = ReadInteger();
            // Offsets in the stream are relative to the first object, so with first 120 the pair
            // "7 35" becomes {7, 155}.
            int pos = ReadInteger() + first;
            idxPos[n] = new int[] { id, pos };
        }
        return idxPos;
    }

    /// <summary>
    /// Parses the trailer of the PDF file.
    /// </summary>
    internal TrailerDictionary ReadCrossReference()
    {
        // Starts from the file length; startxref is searched in the tail of the file first.
        int posStartxref = lexer.PdfLength;

        int idx;

        // Speed up for big files: search the end of the file first.
        if (posStartxref < 1030)
        {
            // For a file of length 5000 the other branch reads 1030 characters from offset 3969,
            // and a match at index idx puts the lexer at 3969 + idx.
            idx = lexer.ReadRawString(posStartxref - 31, 30).LastIndexOf("startxref", StringComparison.Ordinal);
            lexer.Position = posStartxref - 31 + idx;
        }
        else
        {
            idx = lexer.ReadRawString(posStartxref - 1031, 1030).LastIndexOf("startxref", StringComparison.Ordinal);
            lexer.Position = posStartxref - 1031 + idx;
        }

        // If the tail search fails, the whole file is searched for the last "startxref".
        if (idx == -1) // This is the slow fall back
        {
            idx = lexer.ReadRawString(0, posStartxref).LastIndexOf("startxref", StringComparison.Ordinal);
            lexer.Position = idx;
        }
        if (idx == -1)
            throw new Exception("PDF startxref not found.");

        ReadSymbol(Symbol.StartXRef);
        // The integer after startxref is the offset of the newest cross-reference section, where
        // parsing starts.
        lexer.Position = ReadInteger();

        TrailerDictionary trailer;

        while (true)
        {
            try
            {
                // Only the first, newest trailer becomes the document trailer; older ones reached
                // through Prev only add xref entries, and entries already present are not
                // replaced.
                trailer = ParseTrailerHelper(document.xrefTable);
                if (document.trailer == null)
                    document.trailer = trailer;
                int prev = trailer.Elements.GetInteger(TrailerDictionary.Keys.Prev);
                // A Prev of 0 ends the chain, so the loop runs once per section.
                if (prev == 0)
                    break;
                lexer.Position = prev;
            }
            catch (Exception e)
            {
                Logger.GetInstance().PrintLog("BigPDF: " + e.Message, LogLevel.INFO);
                document.trailer = ParseTrailerAlt(document.xrefTable);
                break;
            }
        }
        return document.trailer;
    }

    /// <summary>
    /// Tries to build trailer without reading it.
    /// </summary>
    TrailerDictionary ParseTrailerAlt(PdfCrossReferenceTable table)
    {
        //clear table
        for (int i = table.AllReferences.Length; i > 0; i--)
            table.Remove(table.AllReferences[i - 1]);

        // Rebuilds every entry and the trailer from a scan over the lexer instead of the
        // cross-reference data.
        var xrefTableInfo = XRefTableReader.Scan(this.lexer);

        foreach (var entry in XRefTableReader.GetEntries(xrefTableInfo))
        {
            table.Add(new PdfReference(entry.Key, entry.Value));
        }

        // Build the document trailer from the scanned data.
        var tempTrailer = new TrailerDictionary(this.document);
        XRefTableReader.DocumentTrailer(xrefTableInfo, tempTrailer);
        return tempTrailer;
    }

    /// <summary>
    /// Parses the trailer of the PDF file.
    /// </summary>
    TrailerDictionary ParseTrailerHelper(PdfCrossReferenceTable table)
    {
        Assertions.Assert(table != null);

        var symbol = ScanNextToken();
        // A classic "xref" table; otherwise an integer starts an "n g obj" cross-reference stream,
        // and any other token yields null.
        if (symbol == Symbol.XRef)
        {
            while (true)
            {
                symbol = ScanNextToken();
                if (symbol == Symbol.Integer)
                {
                    // Each subsection header gives a first object number and a count of entries
                    // that follow.
                    int objectNumber = this.lexer.TokenToInteger;
                    if (objectNumber > 0)
                        objectNumber = 0; // Only for illegal PDFs.
                    int count = ReadInteger();
                    for (int index = objectNumber; index < objectNumber + count; index++)
                    {
                        // Each entry is an offset, a generation number and a keyword; entries
                        // whose keyword differs from the expected resource string are skipped.
                        var addr = ReadInteger();
                        var genNum = ReadInteger();

                        ReadSymbol(Symbol.Keyword);
                        if (this.lexer.Token != ResourceStrings.GetString(-1508988123))
                            continue;

                        // The object number is read from the object header at the entry's offset,
                        // not taken from the subsection numbering; the lexer returns to the table
                        // afterwards.
                        int tempOffset = this.lexer.Position;
                        this.lexer.Position = addr;
                        int readIndex = ReadInteger();
                        this.lexer.Position = tempOffset;
                        var objectID = new PdfObjectID(readIndex, genNum);
                        // Existing IDs are kept, so the first section read, the newest, wins over
                        // older sections.
                        if (!table.Contains(objectID))
                            table.Add(new PdfReference(objectID, addr));
                    }
                }
                else if (symbol == Symbol.Trailer)
                {
                    // The trailer dictionary follows the "trailer" keyword and ends this section.
                    ReadSymbol(Symbol.BeginDictionary);
                    var trailer = new TrailerDictionary(this.document);
                    ReadDictionary(trailer, false);
                    return trailer;
                }
                else
                {
                    Assertions.HandleUnexpectedToken(this.lexer.Token);
                }
            }
        }
        else if (symbol == Symbol.Integer)
        {
            return ParseCrossReferenceStreamTrailer(table);
        }

        return null;
    }

    /// <summary>
    /// Parses the cross-reference stream and gets a virtual trailer.
    /// </summary>
    TrailerDictionary ParseCrossReferenceStreamTrailer(PdfCrossReferenceTable table)
    {
        // The current token is the xref stream's object number; the generation, "obj", its
        // dictionary and its stream follow in that order.
        int objectNumber = lexer.TokenToInteger;
        int generation = ReadInteger();
        ReadSymbol(Symbol.Obj);
        ReadSymbol(Symbol.BeginDictionary);
        var objectID = new PdfObjectID(objectNumber, generation);
        var xrefStream = new XRefStreamDictionary(document);
        ReadDictionary(xrefStream, false);

        ReadSymbol(Symbol.BeginStream);
        ReadStreamNormal(xrefStream);

        // The xref stream is entered into the table under its own ID, with its value already set.
        var xrefReference = new PdfReference(xrefStream);
        xrefReference.ObjectID = objectID;
        xrefReference.Value = xrefStream;

        table.Add(xrefReference);

        Assertions.Assert(xrefStream.Stream != null);
        // Decoded data holds fixed-width rows, one per entry.
        xrefStream.Stream.Unfilter();
        byte[] data = xrefStream.Stream.Value;

        int size = xrefStream.Elements.GetInteger(XRefStreamDictionary.Keys.Size);
        PdfArray index = xrefStream.Elements.GetValue(XRefStreamDictionary.Keys.Index) as PdfArray;
        int prev = xrefStream.Elements.GetInteger(TrailerDictionary.Keys.Prev);
        PdfArray wArray = (PdfArray)xrefStream.Elements.GetValue(XRefStreamDictionary.Keys.W);

        // Get array of indices of ObjectIDs.
        int[][] sections = null;
        int capacity = 0;
        int idx = 0;
        int len;
        // Without Index the stream covers one subsection: objects 0 to Size - 1.
        if (index == null)
        {
            len = 1;
            sections = new int[len][];
            sections[0] = new int[] { 0, size };
            capacity = size;
        }
        else
        {
            Assertions.Assert(index.Elements.Count % 2 == 0);
            len = index.Elements.Count / 2;
            sections = new int[len][];
            for (idx = 0; idx < len; idx++)
            {
                sections[idx] = new int[] { index.Elements.GetInteger(2 * idx), index.Elements.GetInteger(2 * idx + 1) };
                // Each subsection count is checked against the data length, and the total uses
                // checked addition so overflow throws instead of wrapping.
                if (sections[idx][1] < 0 || sections[idx][1] > data.Length)
                    throw new InvalidOperationException("Invalid subsection in xref stream.");
                capacity = checked(capacity + sections[idx][1]);
            }
        }

        // Get array with field lengths. Determines number and size of columns.
        Assertions.Assert(wArray.Elements.Count == 3);
        int[] wLen = new int[] { wArray.Elements.GetInteger(0), wArray.Elements.GetInteger(1), wArray.Elements.GetInteger(2) };

        // Row length used to step through the data; each field starts after the widths of the
        // fields before it.
        int wBytesPerEntry = ByteHelper.GetRowLen(wLen);

        // Rejects negative widths, a non-positive row length, and rows that would run past the end
        // of the decoded data.
        if (wLen[0] < 0 || wLen[1] < 0 || wLen[2] < 0 || wBytesPerEntry <= 0 || (long)wBytesPerEntry * capacity > data.Length)
            throw new InvalidOperationException("Invalid field widths or size in xref stream.");

        Assertions.Assert(wBytesPerEntry * capacity == data.Length, "PdfSharp: Inconsistent value in xref stream");

        // id numbers rows across all subsections in order, so with a row length of 4 the row of id
        // 3 starts at byte 12.
        int id = -1;
        int ls, j;
        for (ls = 0; ls < len; ls++)
        {
            int count = sections[ls][1];
            for (j = 0; j < count; j++)
            {
                id++;
                XRefStreamDictionary.CrossReferenceStreamEntry entry = new XRefStreamDictionary.CrossReferenceStreamEntry();
                entry.Type = ByteHelper.EvalColumn(data, id * wBytesPerEntry, wLen[0]);
                entry.Field2 = ByteHelper.EvalColumn(data, id * wBytesPerEntry + wLen[0], wLen[1]);
                entry.Field3 = ByteHelper.EvalColumn(data, id * wBytesPerEntry + wLen[0] + wLen[1], wLen[2]);
                xrefStream.Entries.Add(entry);

                switch (entry.Type)
                {
                    // Type 0 rows are recorded in Entries but add nothing to the table.
                    case 0:
                        // Null object?
                        break;

                    case 1:
                        // For type 1 Field2 is a byte offset in the file; the object ID is read
                        // from the header there, and an unreadable header skips only that entry.
                        int position = (int)entry.Field2;
                        try
                        {
                            objectID = ReadObjectId(position);
                        }
                        catch (Exception ex)
                        {
                            Logger.GetInstance().PrintLog("BigPDF: " + ex.Message, LogLevel.INFO);
                            continue;
                        }
                        if (!table.Contains(objectID))
                            table.Add(new PdfReference(objectID, position));

                        break;

                    // Type 2 rows refer to objects inside object streams and are not added here.
                    case 2:
                        // Nothing to do.
                        break;
                }
            }
        }
        return xrefStream;
    }

    /// <summary>
    /// Parses a date.
    /// </summary>
    internal static DateTime ParsePdfDate(string date, DateTime defaultValue)
    {
        DateTime dtx = defaultValue;
        try
        {
            // Expects D:YYYYMMDDHHmmSS, then an offset sign with HH'mm; fields are read only when
            // the string is long enough, so missing ones stay 0.
            if (date.StartsWith("D:"))
            {
                int len = date.Length;
                int year = 0;
                int month = 0;
                int day = 0;
                int hour = 0;
                int minute = 0;
                int second = 0;
                int hh = 0;
                int mm = 0;
                char ch = 'Z';

                if (len >= 10)
                {
                    year = int.Parse(date.Substring(2, 4));
                    month = int.Parse(date.Substring(6, 2));
                    day = int.Parse(date.Substring(8, 2));

                    if (len >= 16)
                    {
                        hour = int.Parse(date.Substring(10, 2));
                        minute = int.Parse(date.Substring(12, 2));
                        second = int.Parse(date.Substring(14, 2));

                        if (len >= 23)
                        {
                            // Index 16 is the offset sign, 17-18 the hours and 20-21 the minutes,
                            // skipping the apostrophe at 19.
                            ch = date[16];
                            if (ch != 'Z')
                            {
                                hh = int.Parse(date.Substring(17, 2));
                                mm = int.Parse(date.Substring(20, 2));
                            }
                        }
                    }
                }
                // Month is clamped to 1..12 so a missing or out-of-range month does not throw;
                // other fields are not clamped.
                month = Math.Min(Math.Max(month, 1), 12);
                dtx = new DateTime(year, month, day, hour, minute, second);

                // Converting to UTC: a "+02'00" offset subtracts two hours and "-02'00" adds two.
                if (ch != 'Z')
                {
                    TimeSpan ts = new TimeSpan(hh, mm, 0);
                    if (ch == '-')
                        dtx = dtx.Add(ts);
                    else
                        dtx = dtx.Subtract(ts);
                }
                dtx = DateTime.SpecifyKind(dtx, DateTimeKind.Utc);
            }
            else
            {
                // Strings without the D: prefix are parsed with invariant culture rules.
                dtx = DateTime.Parse(date, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        catch (Exception)
        {
        }
        return dtx;
    }

    /// <summary>
    /// Remembers a lexer position and symbol to return to.
    /// </summary>
    private sealed class LexerState
    {
        public int Position;
        public Symbol Symbol;
    }

    /// <summary>
    /// Saves the current lexer position and the current symbol.
    /// </summary>
    LexerState SaveState()
    {
        return new LexerState()
        {
            Position = lexer.Position,
            Symbol = lexer.Symbol
        };
    }

    /// <summary>
    /// Restores the lexer position and the symbol.
    /// </summary>
    void RestoreState(LexerState state)
    {
        lexer.Position = state.Position;
        lexer.Symbol = state.Symbol;
    }
}
