using System;

namespace BrandingValues
{
    /// <summary>
    /// Brandingowe numery GUID
    /// </summary>
    public class BrandingGuids
    {
        /// <summary>
        /// These identifiers are stored by the installer, shell and COM on other machines. Changing
        /// any value here breaks the match with what is already registered.
        /// </summary>
        public static Guid VirtualDrive = new Guid("D1AE4496-FC86-4584-B156-5C018D217F92");

        /// <summary>
        /// Guid dla menu kontekstowego.
        /// </summary>
        public static Guid ContextMenu = new Guid("5E2121EE-0300-11D4-8D3B-444553540000");

        /// <summary>
        /// Guid dla overlaya.
        /// </summary>
        public static string SynchronizedOverlayStr = @"08AD9864-E486-4cdb-8781-D507026CF5D7";
        /// <summary>
        /// This is parsed from the string field when the class initializes. Both fields are mutable
        /// statics, so assigning one later does not update the other.
        /// </summary>
        public static Guid SynchronizedOverlay = new Guid(SynchronizedOverlayStr);

        /// <summary>
        /// Guid dla overlaya.
        /// </summary>
        public static string SynchronizationPendingOverlayStr = @"08AD9864-E486-4cdb-8781-D507026CF5D6";
        /// <summary>
        /// This differs from SynchronizedOverlayStr only in its last digit. Each overlay needs its
        /// own distinct identifier.
        /// </summary>
        public static Guid SynchronizationPendingOverlay = new Guid(SynchronizationPendingOverlayStr);

        public static Guid IB24Marker = new Guid("31143382-DE51-4c8d-A002-7E8EAF40A690");

        /// <summary>
        /// Guid dla kolumn explorer columns.
        /// </summary>
        public static Guid IB24ColumnProvider = new Guid("063378B8-B253-4194-AB8D-588D0D4BF269");

        public static Guid IB24ShellView = new Guid("6AE3313F-F08A-4137-9D4C-608595F66C94");

        /// <summary>
        /// QuickLaunchShortcut and DesktopAppShortcut differ only in their final digit and must
        /// stay distinct.
        /// </summary>
        public static Guid QuickLaunchShortcut = new Guid("6E052E2A-2FDA-4ab1-87CD-5630E13720FC");
        public static Guid AppDataInfra24 = new Guid("B83C4996-31FD-43F7-95F4-6DFEDD578766");
        /// <summary>
        /// This differs from AppDataInfra24 only in its final digit, as do ProgramFilesInfra24 and
        /// ProgramFilesInfra24Product. Keep each pair distinct.
        /// </summary>
        public static Guid AppDataInfra24Other = new Guid("B83C4996-31FD-43F7-95F4-6DFEDD578767");

        public static Guid PendingTransfers = new Guid("C8F46241-AEF9-4482-BC98-C9B2977D60A0");

        public static Guid ExecuteLocally = new Guid("F4D08822-AFE9-4e40-B4E2-911672B7CDA3");

        public static Guid ProgramFilesInfra24 = new Guid("7ACBBC4D-30DF-4C98-BF4D-0EFAEF853BCB");
        public static Guid ProgramFilesInfra24Product = new Guid("7ACBBC4D-30DF-4C98-BF4D-0EFAEF853BCC");
        public static Guid ExecAndDlls = new Guid("719DDD0B-F677-43e4-83E8-189CC4086D23");
        public static Guid Dlls32 = new Guid("A9AEB2A7-AA1F-4EF7-866C-F4E6F033B5CD");
        public static Guid Dlls64 = new Guid("4B29C53E-CD62-42EC-ACD9-7751E563E0AF");
        public static Guid Service = new Guid("C1D0913A-4D68-41c1-A436-0847F5E9FF5A");
        public static Guid AutoUpdater = new Guid("8E036D52-FB5C-4EBC-98F0-034F7BE91417");
        public static Guid Shell64 = new Guid("E2B7976F-6FCF-4889-8956-87FD9824E3EC");
        public static Guid Shell32 = new Guid("B082C401-14EF-4963-A524-861828F310E8");
        public static Guid Starters = new Guid("925890CE-8531-4723-B63F-8DC2F63C2A5E");
        public static Guid GacProgramFiles = new Guid("17784B7A-8CF9-4C02-BFCD-FC4B23B0A35F");
        public static Guid ApiComTlb = new Guid("8A258914-C771-421E-AB2B-B0A126E11929");
        /// <summary>
        /// ApiComRegasm, ApiGac and GacProgramFiles differ by only one or two characters. Check
        /// carefully before editing any one of them.
        /// </summary>
        public static Guid ApiComRegasm = new Guid("17784B7A-8CF9-4D02-BFCD-FC4B23B0A35E");
        public static Guid ApiGac = new Guid("17784B7A-8CF9-4C02-BFCD-FC4B23B0A35E");
        public static Guid DesktopAppShortcut = new Guid("6E052E2A-2FDA-4ab1-87CD-5630E13720FB");
        public static Guid DesktopVDShortcut = new Guid("19F8D708-4BD9-4e62-9B0D-14E580E48D13");
        public static Guid MenuStartShortcut = new Guid("53233172-7C2E-4876-ADDE-85DDB9B0CF18");
        public static Guid OverlayEntries = new Guid("647891C6-6F19-463b-907B-2FE88E1FE0DB");
        public static Guid RegistryApplicationSettings = new Guid("48586120-D3EF-4cf8-83EA-E4FFEEDCF335");
        public static Guid Autorun = new Guid("48940A90-2A2A-01CA-BAAB-E8624094A560");
        /// <summary>
        /// The installer upgrade code is kept the same across releases so that newer installers can
        /// find and replace earlier installs.
        /// </summary>
        public static Guid UpgradeCode = new Guid("ca07bd56-d2e1-4809-a46e-3e5ddee84e93");

        /// <summary>
        /// Numer GUID dla interfejsu API.
        /// </summary>
        public const string ApiInterfaceStr = @"E3C5CB32-8712-4606-8153-8F1454CC097D";
        /// <summary>
        /// The string constants can be used in attributes, which need compile-time values. The Guid
        /// fields are the runtime form of the same values, so the two must always match.
        /// </summary>
        public static Guid ApiInterface = new Guid(ApiInterfaceStr);

        /// <summary>
        /// Numer GUID dla interfejsu API ver 2.
        /// </summary>
        public const string ApiInterface2Str = @"E3C5CB32-8712-4606-8153-8F1454CC097E";
        public static Guid ApiInterface2 = new Guid(ApiInterface2Str);

        /// <summary>
        /// Numer GUID dla interfejsu API ver 3.
        /// </summary>
        public const string ApiInterface3Str = @"E3C5CB32-8712-4606-8153-8F1454CC097F";
        public static Guid ApiInterface3 = new Guid(ApiInterface3Str);

        /// <summary>
        /// Numer GUID dla fabryki dla interfejsu API.
        /// </summary>
        /// <remarks>
        /// API for 3rd parties.
        /// </remarks>
        public const string ApiFactoryInterfaceStr = @"19C12725-06CC-4DD7-8626-DBC8B6B6A49D";
        public static Guid ApiFactoryInterface = new Guid(ApiFactoryInterfaceStr);

        /// <summary>
        /// Numer GUID dla fabryki dla interfejsu API ver 2.
        /// </summary>
        public const string ApiFactoryInterface2Str = @"CD6C30D8-A69F-4D38-B9A4-94F080B30614";
        public static Guid ApiFactoryInterface2 = new Guid(ApiFactoryInterface2Str);

        /// <summary>
        /// Numer GUID dla fabryki dla interfejsu API ver 3.
        /// </summary>
        public const string ApiFactoryInterface3Str = @"CD6C30D8-A69F-4D38-B9A4-94F080B30615";
        public static Guid ApiFactoryInterface3 = new Guid(ApiFactoryInterface3Str);

        /// <summary>
        /// Numer GUID dla fabryki interfejsu API.
        /// </summary>
        public const string ApiFactoryStr = @"49BF02D1-93FE-4704-9CDF-EDCFB7AE6500";
        public static Guid ApiFactory = new Guid(ApiFactoryStr);

        /// <summary>
        /// Numer GUID dla fabryki interfejsu API ver 2..
        /// </summary>
        public const string ApiFactory2Str = @"49BF02D1-93FE-4704-9CDF-EDCFB7AE6501";
        public static Guid ApiFactory2 = new Guid(ApiFactory2Str);

        /// <summary>
        /// Numer GUID dla fabryki interfejsu API ver 3.
        /// </summary>
        public const string ApiFactory3Str = @"49BF02D1-93FE-4704-9CDF-EDCFB7AE6502";
        public static Guid ApiFactory3 = new Guid(ApiFactory3Str);

        /// <summary>
        /// Numer GUID dla fabryki API Secured
        /// </summary>
        public const string ApiFactory4Str = @"5B7FAF73-651A-46B6-BF1E-101688F298AE";
        public static Guid ApiFactory4 = new Guid(ApiFactory4Str);

        /// <summary>
        /// Numer GUID dla fabryki wrapperow na interfejs API.
        /// </summary>
        /// <remarks>
        /// Secured API.
        /// </remarks>
        public const string ApiSecuredInterfaceStr = @"81266F96-51AB-4918-982B-72CBF6EFCC08";
        public static Guid ApiSecuredInterfaceFactory = new Guid(ApiSecuredInterfaceStr);

        /// <summary>
        /// Numer GUID dla UI NetItemInfo.
        /// </summary>
        public const string INetItemInfoStr = @"6A448E26-2F50-4E35-AEE6-E7DDE41CF2F1";
        public static Guid INetItemInfo = new Guid(INetItemInfoStr);

        /// <summary>
        /// Numer GUID dla UI NetFolderInfo.
        /// </summary>
        public const string NetFolderInfoStr = @"F2D70059-C1FA-4A01-B5E9-7803A169F22D";
        public static Guid NetFolderInfo = new Guid(NetFolderInfoStr);

        /// <summary>
        /// Numer GUID dla UI NetFileInfo.
        /// </summary>
        public const string NetFileInfoStr = @"AF6BC04C-F781-4EFE-A3B5-A06365632C3F";
        public static Guid NetFileInfo = new Guid(NetFileInfoStr);

        /// <summary>
        /// Numer GUID dla UI IFileVersion.
        /// </summary>
        public const string IFileVersionStr = @"7C981E31-D6F4-4166-B36A-C512D6805718";
        public static Guid IFileVersion = new Guid(IFileVersionStr);

        /// <summary>
        /// Numer GUID dla UI FileVersion.
        /// </summary>
        public const string FileVersionStr = @"A75DD4A5-5738-4CAD-B077-5F39BFAA0E9C";
        public static Guid FileVersion = new Guid(FileVersionStr);

        /// <summary>
        /// Numer GUID dla IApiWrapper.
        /// </summary>
        public const string ApiWrapperStr = @"DEEC6440-C867-474E-A1F8-A6F6AFA130C3";
        public static Guid ApiWrapper = new Guid(ApiWrapperStr);

        /// <summary>
        /// Numer GUID dla IApiWrapper ver 2.
        /// </summary>
        public const string Api2WrapperStr = @"355C904E-16C5-4C94-890D-389EAFF6E8B0";
        public static Guid Api2Wrapper = new Guid(Api2WrapperStr);

        /// <summary>
        /// Numer GUID dla IApiWrapper ver 3.
        /// </summary>
        public const string Api3WrapperStr = @"7BD514C2-17FD-47E5-B3B6-8393102C770C";
        public static Guid Api3Wrapper = new Guid(Api3WrapperStr);

        /// <summary>
        /// Numer GUID dla ApplicationRegistry.
        /// </summary>
        public const string ApplicationRegistryStr = @"16ACB7CC-CD46-4A62-AD3A-833C940CE807";

        /// <summary>
        /// Konwertuje guida do formatu uttiliowego.
        /// </summary>
        /// <param name="g">guid, który można formatować dowolnie.</param>
        /// <returns>Zformatowany GUID w nawiasach klamrowych</returns>
        public static string ToVerboseForm(Guid g)
        {
            // 8      4    4    2  2 2 2  2 2 2 2 2 2
            string hexDigits = g.ToString("N");  // without hyphens
            // The 32 hex digits of format "N" are split 8-4-4 and then into eight 2-digit pairs,
            // giving the brace-style struct initializer. For example, 063378B8-B253-... becomes "{
            // 0x063378b8, 0xb253, 0x4194, { 0xab, 0x8d, ... } }". The doubled braces print as
            // literal braces.
            return String.Format(@"{{ 0x{0}, 0x{1}, 0x{2}, {{ 0x{3}, 0x{4}, 0x{5}, 0x{6}, 0x{7}, 0x{8}, 0x{9}, 0x{10} }} }}",
                hexDigits.Substring(0, 8), hexDigits.Substring(8, 4), hexDigits.Substring(12, 4),
                hexDigits.Substring(16, 2), hexDigits.Substring(18, 2), hexDigits.Substring(20, 2), hexDigits.Substring(22, 2),
                hexDigits.Substring(24, 2), hexDigits.Substring(26, 2), hexDigits.Substring(28, 2), hexDigits.Substring(30, 2)
               );
        }
    }
}
