using System;
using System.ComponentModel;
using System.IO;
using ER.Native.Lib.Interop;
using ER.Native.Lib.Interop.Licensing;
using ExchangeRulesLib;

namespace NativeLib
{
    /// <summary>
    /// Runs each of part 014's wrappers once and prints the result: zips a folder into
    /// TARGET.zip and unzips it into TARGET, encodes and decodes a text, tries a logon and
    /// queries the licence of the rules settings file.
    /// Usage: NativeLib FOLDER TARGET TEXT USER PASSWORD [DOMAIN]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("Usage: NativeLib FOLDER TARGET TEXT USER PASSWORD [DOMAIN]");
                return 1;
            }

            string strArchive = Path.GetFullPath(args[1]) + ".zip";
            CZipper.CompressDirectory(Path.GetFullPath(args[0]), strArchive);
            Console.WriteLine("zip: {0} -> {1} ({2} bytes)", args[0], strArchive, new FileInfo(strArchive).Length);
            CZipper.UncompressDirectory(strArchive, Path.GetFullPath(args[1]));
            Console.WriteLine("unzip: {0} -> {1} ({2} files)", strArchive, args[1], Directory.GetFiles(args[1], "*", SearchOption.AllDirectories).Length);

            string strEncoded = CRsaEncryption.Encode(args[2]);
            Console.WriteLine("rsa: encoded \"{0}\" -> {1}", args[2], strEncoded);
            Console.WriteLine("rsa: decoded -> \"{0}\"", CRsaEncryption.Decode(strEncoded));

            try
            {
                Console.WriteLine("logon: {0}", CUserLogon.LogonUser(args[3], args[4], args.Length > 5 ? args[5] : ""));
            }
            catch (Win32Exception ex)
            {
                Console.WriteLine("logon: refused, error {0}: {1}", ex.NativeErrorCode, ex.Message);
            }

            string strSettings = new CSettingsLoaderLocal().GetConfFilePath();
            LicenseInfo license = CLicensing.QueryLicenseInfo(strSettings);
            Console.WriteLine("licence of {0}: {1}, {2} seats, expired: {3}, demo days left: {4}",
                strSettings, license.LicenseType, license.SeatsCount, license.IsExpired(), license.DemoDaysLeft());
            return 0;
        }
    }
}
