/*
 * Keeps one process-wide UI culture, limited to German, English or French, and serves localized
 * strings and licence text for it. init must run first: it fixes that culture and builds the
 * resource manager that getString reads, and getLicenseText picks its file from the same culture.
 */
using System;
using System.IO;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Reflection;

namespace CommonClasses
{
	public class Language
	{
		static ResourceManager rm;
		static CultureInfo currentUICulture;


		public static void init()
		{
			Thread t = Thread.CurrentThread;
			// Only the first two letters of the culture name count, so "de-AT" gives "de"; any
			// other language falls back to English.
			String currentLanguage = t.CurrentUICulture.Name.Substring(0, 2);
			if(!currentLanguage.Equals("de") && !currentLanguage.Equals("en") && !currentLanguage.Equals("fr"))
			{
				t.CurrentUICulture = new CultureInfo("en");
				currentUICulture = new CultureInfo("en");
			}
			else
				currentUICulture = new CultureInfo(currentLanguage);

			rm = new ResourceManager(
					"CommonClasses.Strings",
					Assembly.GetExecutingAssembly());
		}

		public static String getLicenseText()
		{
			String folder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
			// LocalPath turns the CodeBase URI into the folder's file path. The English licence
			// file is opened first and stays the choice if no language matches.
			StreamReader sr = new StreamReader(Path.Combine(folder, "license_English.txt"), Encoding.Default);
			String currentLanguage = currentUICulture.Name.Substring(0, 2);
			if (currentLanguage.Equals("de"))
				sr = new StreamReader(Path.Combine(folder, "license_German.txt"), Encoding.Default);
			else if (currentLanguage.Equals("en"))
				sr = new StreamReader(Path.Combine(folder, "license_English.txt"), Encoding.Default);
			else if (currentLanguage.Equals("fr"))
				sr = new StreamReader(Path.Combine(folder, "license_French.txt"), Encoding.Default);


			String license = sr.ReadToEnd();
			sr.Close();

			return license;

		}

		public static String getString(String name)
		{
			String result = "";
			try
			{
				// The stored culture is set on the calling thread on every call, so the lookup
				// uses it and not whatever the thread had.
				Thread.CurrentThread.CurrentUICulture = currentUICulture;
				result = rm.GetString(name);
			}
			catch (Exception e)
			{
				// Any exception, for example a call made before init, leaves the result as an
				// empty string.
				e.ToString();
			}
			return result;
		}
	}
}
