using System;

namespace ElneVio
{
	/// <summary>
	/// This class allows you to get information about the current version of the library, 
	/// for example the license creation date if a valid license is used.
	/// </summary>
	public class LibraryInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LibraryInfo"/> class.
		/// </summary>
		public LibraryInfo()
		{
		}

		/// <summary>
		/// Gets the release date of the library.
		/// </summary>
		public static DateTime LibraryReleaseDate()
		{
			return new DateTime(2024, 10, 10, 23, 59, 59);
		}
	
		/// <summary>
		/// Returns the license key creation date, meaning the day the license key was generated.
		/// </summary>
		public static DateTime LicenseCreationDate(string company, string key)
		{
			LicenseManager.LicenseRecord license = new LicenseManager.LicenseRecord(company, key);
			LicenseManager.Validate(license);
            
			return license.GetCreationDate();
		}

		/// <summary>
		/// Returns the license key expiration date. Any version of the library 
		/// released after this day will not work. The validity period is 12 months after license key creation.
		/// </summary>
		public static DateTime LicenseUpgradeValidDate(string company, string key)
		{
			LicenseManager.LicenseRecord license = new LicenseManager.LicenseRecord(company, key);
			LicenseManager.Validate(license);

            return license.GetUpgradeValidDate();
		}
	}
}
