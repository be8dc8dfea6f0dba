/*
 * Holds fixed GUIDs for COM interfaces and classes, shell extensions, installer components,
 * shortcuts and registry entries. Many ids appear twice, as a Guid field and as a const string
 * with the same digits. Only the string form can be used where C# needs a compile-time constant,
 * such as an attribute argument, and Guid cannot be a const type. Most pairs are written as two
 * separate literals, so both must be edited together. ToVerboseForm prints any Guid as a
 * brace-delimited initializer of its fields in hex.
 */
using System;

namespace galraRix
{
    class BrandingGuids
    {
        /// <summary>
        /// Carries the same digits as the ApiInterface field below, but the two are separate
        /// literals.
        /// </summary>
        public const string ApiInterfaceStr = "E3C5CB32-8712-4606-8153-8F1454CC097D";
        /// <summary>
        /// These Guid values are built once, when the class is first initialised. Because Guid
        /// cannot be const, they are static fields.
        /// </summary>
        public static Guid VirtualDrive = new System.Guid("D1AE4496-FC86-4584-B156-5C018D217F92");
        public static Guid ContextMenu = new System.Guid("5E2121EE-0300-11D4-8D3B-444553540000");
        /// <summary>
        /// SynchronizedOverlay is built from this string, so the Guid and its text form cannot
        /// drift apart. The pending overlay below follows the same pattern. The two ids differ only
        /// in the last hex digit, 7 versus 6.
        /// </summary>
        public static string SynchronizedOverlayStr = "08AD9864-E486-4cdb-8781-D507026CF5D7";
        public static Guid SynchronizedOverlay = new System.Guid(SynchronizedOverlayStr);
        public static string SynchronizationPendingOverlayStr = "08AD9864-E486-4cdb-8781-D507026CF5D6";
        public static Guid SynchronizationPendingOverlay = new System.Guid(SynchronizationPendingOverlayStr);

        public static Guid IB24Marker = new System.Guid("31143382-DE51-4c8d-A002-7E8EAF40A690");
        public static Guid IB24ColumnProvider = new System.Guid("063378B8-B253-4194-AB8D-588D0D4BF269");
        public static Guid IB24ShellView = new System.Guid("6AE3313F-F08A-4137-9D4C-608595F66C94");

        public static Guid QuickLaunchShortcut = new System.Guid("6E052E2A-2FDA-4ab1-87CD-5630E13720FC");

        /// <summary>
        /// This pair differs only in the final digit, 6 versus 7. The ProgramFilesInfra24 pair and
        /// the ApiInterface, ApiFactoryInterface2/3 and ApiFactory 1–3 groups are likewise
        /// consecutive, so an edit must keep every member distinct.
        /// </summary>
        public static Guid AppDataInfra24 = new System.Guid("B83C4996-31FD-43F7-95F4-6DFEDD578766");
        public static Guid AppDataInfra24Other = new System.Guid("B83C4996-31FD-43F7-95F4-6DFEDD578767");
        public static Guid PendingTransfers = new System.Guid("C8F46241-AEF9-4482-BC98-C9B2977D60A0");
        public static Guid ExecuteLocally = new System.Guid("F4D08822-AFE9-4e40-B4E2-911672B7CDA3");

        public static Guid ProgramFilesInfra24 = new System.Guid("7ACBBC4D-30DF-4C98-BF4D-0EFAEF853BCB");
        public static Guid ProgramFilesInfra24Product = new System.Guid("7ACBBC4D-30DF-4C98-BF4D-0EFAEF853BCC");
        public static Guid ExecAndDlls = new System.Guid("719DDD0B-F677-43e4-83E8-189CC4086D23");
        public static Guid Dlls32 = new System.Guid("A9AEB2A7-AA1F-4EF7-866C-F4E6F033B5CD");
        public static Guid Dlls64 = new System.Guid("4B29C53E-CD62-42EC-ACD9-7751E563E0AF");
        public static Guid Service = new System.Guid("C1D0913A-4D68-41c1-A436-0847F5E9FF5A");
        public static Guid AutoUpdater = new System.Guid("8E036D52-FB5C-4EBC-98F0-034F7BE91417");
        public static Guid Shell64 = new System.Guid("E2B7976F-6FCF-4889-8956-87FD9824E3EC");
        public static Guid Shell32 = new System.Guid("B082C401-14EF-4963-A524-861828F310E8");
        public static Guid Starters = new System.Guid("925890CE-8531-4723-B63F-8DC2F63C2A5E");

        /// <summary>
        /// GacProgramFiles and ApiGac differ only in the last character, F versus E. ApiComRegasm
        /// differs from ApiGac only in the third group, 4D02 versus 4C02.
        /// </summary>
        public static Guid GacProgramFiles = new System.Guid("17784B7A-8CF9-4C02-BFCD-FC4B23B0A35F");
        public static Guid ApiComTlb = new System.Guid("8A258914-C771-421E-AB2B-B0A126E11929");
        public static Guid ApiComRegasm = new System.Guid("17784B7A-8CF9-4D02-BFCD-FC4B23B0A35E");
        public static Guid ApiGac = new System.Guid("17784B7A-8CF9-4C02-BFCD-FC4B23B0A35E");

        public static Guid DesktopAppShortcut = new System.Guid("6E052E2A-2FDA-4ab1-87CD-5630E13720FB");
        public static Guid DesktopVDShortcut = new System.Guid("19F8D708-4BD9-4e62-9B0D-14E580E48D13");
        public static Guid MenuStartShortcut = new System.Guid("53233172-7C2E-4876-ADDE-85DDB9B0CF18");

        public static Guid OverlayEntries = new System.Guid("647891C6-6F19-463b-907B-2FE88E1FE0DB");
        public static Guid AppId = new System.Guid("46C391A9-3EFE-491E-A1C5-559E0777AD06");
        public static Guid RegistryApplicationSettings = new System.Guid("48586120-D3EF-4cf8-83EA-E4FFEEDCF335");
        public static Guid Autorun = new System.Guid("48940A90-2A2A-01CA-BAAB-E8624094A560");

        /// <summary>
        /// This value differs from the UpgradeGuid string in BrandingConstants; the two are
        /// separate values.
        /// </summary>
        public static Guid UpgradeCode = new Guid("ca07bd56-d2e1-4809-a46e-3e5ddee84e93");

        /// <summary>
        /// Unlike SynchronizedOverlay, this field is parsed from its own literal rather than from
        /// ApiInterfaceStr, so the two must be kept equal by hand.
        /// </summary>
        public static Guid ApiInterface = new System.Guid("E3C5CB32-8712-4606-8153-8F1454CC097D");
        public static Guid ApiInterface2 = new System.Guid("E3C5CB32-8712-4606-8153-8F1454CC097E");
        public static Guid ApiInterface3 = new System.Guid("E3C5CB32-8712-4606-8153-8F1454CC097F");
        public static Guid ApiInterface4 = new System.Guid("01123ED0-A470-4FC7-B5E3-EA943DA225E6");

        public static Guid ApiFactoryInterface = new System.Guid("19C12725-06CC-4DD7-8626-DBC8B6B6A49D");
        public static Guid ApiFactoryInterface2 = new System.Guid("CD6C30D8-A69F-4D38-B9A4-94F080B30614");
        public static Guid ApiFactoryInterface3 = new System.Guid("CD6C30D8-A69F-4D38-B9A4-94F080B30615");
        public static Guid ApiFactoryInterface4 = new System.Guid("7E8C6720-FAD0-4046-AE0F-A6A35D9F40BC");

        public static Guid ApiFactory = new System.Guid("49BF02D1-93FE-4704-9CDF-EDCFB7AE6500");
        public static Guid ApiFactory2 = new System.Guid("49BF02D1-93FE-4704-9CDF-EDCFB7AE6501");
        public static Guid ApiFactory3 = new System.Guid("49BF02D1-93FE-4704-9CDF-EDCFB7AE6502");
        public static Guid ApiFactory4 = new System.Guid("5B7FAF73-651A-46B6-BF1E-101688F298AE");

        public static Guid ApiSecuredInterfaceFactory = new System.Guid("81266F96-51AB-4918-982B-72CBF6EFCC08");
        public static Guid INetItemInfo = new System.Guid("6A448E26-2F50-4E35-AEE6-E7DDE41CF2F1");
        public static Guid NetFolderInfo = new System.Guid("F2D70059-C1FA-4A01-B5E9-7803A169F22D");
        public static Guid NetFileInfo = new System.Guid("AF6BC04C-F781-4EFE-A3B5-A06365632C3F");
        public static Guid IFileVersion = new System.Guid("7C981E31-D6F4-4166-B36A-C512D6805718");
        public static Guid FileVersion = new System.Guid("A75DD4A5-5738-4CAD-B077-5F39BFAA0E9C");

        public static Guid ApiWrapper = new System.Guid("DEEC6440-C867-474E-A1F8-A6F6AFA130C3");
        public static Guid Api2Wrapper = new System.Guid("355C904E-16C5-4C94-890D-389EAFF6E8B0");
        public static Guid Api3Wrapper = new System.Guid("7BD514C2-17FD-47E5-B3B6-8393102C770C");
        public static Guid Api4Wrapper = new System.Guid("3AC1CCC4-529C-483F-B8F2-D9AFEBADB1ED");

        /// <summary>
        /// Each string here repeats the digits of a Guid field above. For example, ApiFactoryStr
        /// matches ApiFactory, and ApiSecuredInterfaceStr matches ApiSecuredInterfaceFactory
        /// despite the different name. A change to one side needs the same change to the other.
        /// </summary>
        public const string ApiFactoryInterfaceStr = "19C12725-06CC-4DD7-8626-DBC8B6B6A49D";
        public const string ApiFactoryInterface2Str = "CD6C30D8-A69F-4D38-B9A4-94F080B30614";
        public const string ApiFactoryInterface3Str = "CD6C30D8-A69F-4D38-B9A4-94F080B30615";
        public const string ApiFactoryInterface4Str = "7E8C6720-FAD0-4046-AE0F-A6A35D9F40BC";

        public const string ApiFactoryStr = "49BF02D1-93FE-4704-9CDF-EDCFB7AE6500";
        public const string ApiFactory2Str = "49BF02D1-93FE-4704-9CDF-EDCFB7AE6501";
        public const string ApiFactory3Str = "49BF02D1-93FE-4704-9CDF-EDCFB7AE6502";
        public const string ApiFactory4Str = "5B7FAF73-651A-46B6-BF1E-101688F298AE";
        public const string ApiSecuredInterfaceStr = "81266F96-51AB-4918-982B-72CBF6EFCC08";

        public const string ApiInterface2Str = "E3C5CB32-8712-4606-8153-8F1454CC097E";
        public const string ApiInterface3Str = "E3C5CB32-8712-4606-8153-8F1454CC097F";
        public const string ApiInterface4Str = "01123ED0-A470-4FC7-B5E3-EA943DA225E6";

        public const string INetItemInfoStr = "6A448E26-2F50-4E35-AEE6-E7DDE41CF2F1";
        public const string NetFolderInfoStr = "F2D70059-C1FA-4A01-B5E9-7803A169F22D";
        public const string NetFileInfoStr = "AF6BC04C-F781-4EFE-A3B5-A06365632C3F";
        public const string IFileVersionStr = "7C981E31-D6F4-4166-B36A-C512D6805718";
        public const string FileVersionStr = "A75DD4A5-5738-4CAD-B077-5F39BFAA0E9C";

        public const string ApiWrapperStr = "DEEC6440-C867-474E-A1F8-A6F6AFA130C3";
        public const string Api2WrapperStr = "355C904E-16C5-4C94-890D-389EAFF6E8B0";
        public const string Api3WrapperStr = "7BD514C2-17FD-47E5-B3B6-8393102C770C";
        public const string Api4WrapperStr = "3AC1CCC4-529C-483F-B8F2-D9AFEBADB1ED";

        /// <summary>
        /// This id has no Guid field twin in this class.
        /// </summary>
        public const string ApplicationRegistryStr = "16ACB7CC-CD46-4A62-AD3A-833C940CE807";

        /// <summary>
        /// Format "N" gives 32 lowercase hex digits with no dashes. The substrings split them into
        /// 8, 4 and 4 digits, then eight 2-digit bytes, which is the layout of a C/C++ GUID
        /// initializer. Doubled braces in the format string emit literal braces. For example,
        /// ContextMenu becomes { 0x5e2121ee, 0x0300, 0x11d4, { 0x8d, 0x3b, 0x44, 0x45, 0x53, 0x54,
        /// 0x00, 0x00 } }.
        /// </summary>
        public static string ToVerboseForm(System.Guid g)
        {
            string s = g.ToString("N");
            return string.Format("{{ 0x{0}, 0x{1}, 0x{2}, {{ 0x{3}, 0x{4}, 0x{5}, 0x{6}, 0x{7}, 0x{8}, 0x{9}, 0x{10} }} }}",
                                 s.Substring(0, 8), s.Substring(8, 4), s.Substring(12, 4), s.Substring(16, 2),
                                 s.Substring(18, 2), s.Substring(20, 2), s.Substring(22, 2), s.Substring(24, 2),
                                 s.Substring(26, 2), s.Substring(28, 2), s.Substring(30, 2));
        }
    }
}
