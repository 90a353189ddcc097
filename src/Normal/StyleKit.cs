/*
 * Holds the app's shared styling as public static fields: hex colors, file-based image sources
 * grouped by where they are used, and a font family name. Each nested class builds its fields the
 * first time that class is touched, and from then on every caller reads the same object, so one
 * FileImageSource instance may sit behind many Image views at once. None of the fields are
 * readonly, so any code can reassign one and every later reader sees the new value. Image entries
 * only name a file; finding and loading it is left to each platform's resource lookup.
 */
using Xamarin.Forms;

namespace CYRAFEN.Normal
{
    public static class StyleKit
    {
        /// <summary>
        /// Color.FromHex reads six hex digits as RRGGBB with full opacity; for example "9F9F9F"
        /// gives red, green and blue of 0x9F = 159 each, a mid grey.
        /// </summary>
        public static Color MediumGrey = Color.FromHex("9F9F9F");
        /// <summary>
        /// Used by View_BinManage as the grid background, which shows through the 1-unit row and
        /// column spacing as thin divider lines between cells.
        /// </summary>
        public static Color CardBorderColor = Color.FromHex("E3E3E3");
        public static Color LightTextColor = Color.FromHex("383838");
        public static Color BarBackgroundColor = Color.FromHex("63AEFF");
        /// <summary>
        /// The name is used as it stands; renaming it means changing every reference across the
        /// app, since it is a public field.
        /// </summary>
        public static Color ButtonBackgroudColor = Color.FromHex("00BFFF");
        public static Color LeftBarColor = Color.FromHex("375587");
        public static Color CardFooterBackgroundColor = Color.FromHex("F6F6F6");
        /// <summary>
        /// Hex parsing ignores letter case, so "f5f5f5" is the same color as "F5F5F5": 245 for each
        /// channel.
        /// </summary>
        public static Color BackgroundColor = Color.FromHex("f5f5f5");
        public static Color TableViewBackgroundColor = Color.FromHex("EDECF2");
        /// <summary>
        /// "B8860B" splits into red 0xB8 = 184, green 0x86 = 134 and blue 0x0B = 11.
        /// </summary>
        public static Color TimeColor = Color.FromHex("B8860B");
        public static Color LightBlack = Color.FromHex("3c3c3c");

        /// <summary>
        /// A static class, so it cannot be instantiated, and its colors are reached only as
        /// StyleKit.Status.Name.
        /// </summary>
        public static class Status
        {
            /// <summary>
            /// Status colors and the icons of the same names in Icons (Alert, Resume, Completed,
            /// Report, Unresolved) are separate fields; changing one leaves the other as it is.
            /// </summary>
            public static Color CompletedColor = Color.FromHex("00A2D3");
            public static Color AlertColor = Color.FromHex("E74C3C");
            public static Color UnresolvedColor = Color.FromHex("C5C5C5");
            public static Color ResumeColor = Color.FromHex("00a65a");
            public static Color ReportColor = Color.FromHex("FF8000");
        }

        /// <summary>
        /// Icons is not static, but all of its members are, so an instance would carry no data;
        /// callers use StyleKit.Icons.Name directly.
        /// </summary>
        public class Icons
        {
            /// <summary>
            /// The object initializer sets File after the constructor runs; the string is a file
            /// name, with no folder, for the platform to look up.
            /// </summary>
            static public FileImageSource Alert = new FileImageSource { File = "Alert.png" };
            static public FileImageSource Resume = new FileImageSource { File = "Resume.png" };
            static public FileImageSource Completed = new FileImageSource { File = "Completed.png" };
            static public FileImageSource Report = new FileImageSource { File = "Report.png" };
            static public FileImageSource Unresolved = new FileImageSource { File = "Unresolved.png" };
            /// <summary>
            /// The field name and the file name differ here; callers refer to Cog, but the file
            /// looked up is Config.png.
            /// </summary>
            static public FileImageSource Cog = new FileImageSource { File = "Config.png" };
            static public FileImageSource SmallCalendar = new FileImageSource { File = "Calendarmini.png" };
            static public FileImageSource SmallClock = new FileImageSource { File = "Clockmini.png" };
            /// <summary>
            /// View_BinManage stretches this image with Aspect.Fill across its whole card to draw a
            /// shadow behind the content grid.
            /// </summary>
            static public FileImageSource Shadow0240 = new FileImageSource { File = "Shadow-0-2-4-0.png" };
            static public FileImageSource SettingUser = new FileImageSource { File = "SettingUser.png" };
            /// <summary>
            /// Xamarin.Forms converts FileImageSource to and from string implicitly, which is how
            /// View_BinManage copies these File values into new FileImageSource objects.
            /// </summary>
            static public FileImageSource More = new FileImageSource {File = "More.png"};
            public static FileImageSource Vip_Off = new FileImageSource {File = "Vip_Off.png"};
            public static FileImageSource Vip_On = new FileImageSource {File = "Vip_On.png"};
            public static FileImageSource SelectOK = new FileImageSource {File = "SelectOK.png"};
            public static FileImageSource Delete = new FileImageSource {File = "Delete.png" };
            public static FileImageSource OrderNo = new FileImageSource { File = "OrderNo.png" };

            public static FileImageSource BackIcon = new FileImageSource { File = "Back.png" };

            public static FileImageSource ArrowRight = new FileImageSource { File = "Arrow_Right.png" };

            public static FileImageSource ArrowDown = new FileImageSource { File = "Arrow_Down.png" };

            public static FileImageSource Search = new FileImageSource { File = "Search.png" };

            public static FileImageSource UserIcon = new FileImageSource { File = "User_Icon.png" };
            public static FileImageSource PwdIcon = new FileImageSource { File = "Pwd_Icon.png" };

            public static FileImageSource Checked = new FileImageSource { File = "Checked.png" };
            public static FileImageSource UnChecked = new FileImageSource { File = "UnChecked.png" };

            public static FileImageSource NavigationBar_More = new FileImageSource { File = "NavigationBar_More.png" };
            /// <summary>
            /// Unlike most entries, this File has no extension, so the resource must be findable
            /// under this exact bare name on each platform.
            /// </summary>
            public static FileImageSource Checked_All = new FileImageSource { File = "Checked_All" };
            public static FileImageSource NavigationBar_Add = new FileImageSource { File = "NavigationBar_Add" };
            public static FileImageSource QRCode = new FileImageSource { File = "QRCode.png" };
            public static FileImageSource QRCodeBlack = new FileImageSource { File = "QRCodeBlack.png" };

            public static FileImageSource Personal_User = new FileImageSource { File = "Personal_User.png" };
            public static FileImageSource Personal_Customer = new FileImageSource { File = "Personal_Customer.png" };
            public static FileImageSource Personal_Supplier = new FileImageSource { File = "Personal_Supplier.png" };
            /// <summary>
            /// This group mixes names with and without ".png"; each File string is looked up
            /// exactly as written.
            /// </summary>
            public static FileImageSource Personal_Tag = new FileImageSource { File = "Personal_Tag" };
            public static FileImageSource Personal_Goods = new FileImageSource { File = "Personal_Goods" };
            public static FileImageSource Personal_Warehouse = new FileImageSource { File = "Personal_Warehouse" };
            /// <summary>
            /// The File string spells the name differently from the field, and the resource is
            /// looked up by the File string, not by the field name.
            /// </summary>
            public static FileImageSource Personal_Bin = new FileImageSource { File = "Perosnal_Bin" };
            public static FileImageSource Personal_Cost = new FileImageSource { File = "Perosnal_Cost" };
            public static FileImageSource Personal_Statistics = new FileImageSource { File = "Statistics_Mid.png" };

            public static FileImageSource RPwd = new FileImageSource { File = "RPwd.png" };

            public static FileImageSource GoodsManage = new FileImageSource {File = "GoodsManage.png"};

            public static FileImageSource TimeSelect = new FileImageSource{File="TimeSelect.png"};
            /// <summary>
            /// Device.RuntimePlatform is read once, while Icons is being initialized: on iOS File
            /// becomes "./NewIcons/GoodsManage_New.png", on every other platform just
            /// "GoodsManage_New.png". The value then stays fixed for the life of the process.
            /// </summary>
            public static FileImageSource GoodsManage_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/GoodsManage_New.png" : "GoodsManage_New.png" };
            public static FileImageSource Perosnal_Cost_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Perosnal_Cost_New.png" : "Perosnal_Cost_New.png" };
            public static FileImageSource Personal_Supplier_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Personal_Supplier_New.png" : "Personal_Supplier_New.png" };

            /// <summary>
            /// The field name and the file name are the same here, so looking up either one finds
            /// this entry.
            /// </summary>
            public static FileImageSource FeeBack = new FileImageSource{File = "FeeBack.png"};
        }

        /// <summary>
        /// Same shape as Icons: a non-static class that holds only static image sources.
        /// </summary>
        public class MidIcons
        {
            /// <summary>
            /// The File string is spelled differently from the field name; the asset bundled with
            /// the app must match the File string.
            /// </summary>
            public static FileImageSource PersonalInformation = new FileImageSource {File = "PersonalInafomation.png"};
            public static FileImageSource UpdatePwd = new FileImageSource { File = "UpdatePwd.png"};
            public static FileImageSource VersionView = new FileImageSource { File = "VersionView.png" };
            public static FileImageSource Exit = new FileImageSource { File = "Exit.png" };
            public static FileImageSource SettingLogo = new FileImageSource { File="SettingLogo.png"};
            /// <summary>
            /// These two form a pair; a list can pick one or the other to show whether an entry has
            /// been browsed.
            /// </summary>
            public static FileImageSource List_HasBrowse = new FileImageSource { File = "List_HasBrowse.png" };
            public static FileImageSource List_NotBrowse = new FileImageSource { File = "List_NotBrowse.png" };
        }

        /// <summary>
        /// Large images, mainly for menu tiles; the fields up to ALTab use bare file names on every
        /// platform.
        /// </summary>
        public class LargeIcons
        {
            static public FileImageSource MainLogo = new FileImageSource {File = "MainLogo.png"};
            static public FileImageSource StockInC = new FileImageSource {File = "StockInC.png"};
            static public FileImageSource StockInT = new FileImageSource {File = "StockInT.png"};
            static public FileImageSource StockOut = new FileImageSource {File = "StockOut.png"};
            static public FileImageSource OrderManage = new FileImageSource {File="OrderManage.png"};
            static public FileImageSource InventoryM = new FileImageSource { File = "InventoryM.png" };
            static public FileImageSource Statistics = new FileImageSource { File = "Statistics.png" };
            static public FileImageSource Purchase = new FileImageSource { File = "Purchase.png" };
            static public FileImageSource Returns = new FileImageSource { File = "Returns.png" };
            static public FileImageSource CargoDamage = new FileImageSource { File = "CargoDamage.png" };
            static public FileImageSource EarlyWarningRecord = new FileImageSource { File = "EarlyWarningRecord.png" };
            static public FileImageSource WarnningSet = new FileImageSource { File = "WarnningSet.png" };
            static public FileImageSource InventoryCheck = new FileImageSource { File = "InventoryCheck.png" };
            static public FileImageSource InventoryAdjustment = new FileImageSource { File = "InventoryAdjustment.png" };
            public static FileImageSource WarehouseTransfer = new FileImageSource { File = "WarehouseTransfer.png" };
            public static FileImageSource CommodityWarning = new FileImageSource{File="CommodityWarning.png"};
            /// <summary>
            /// This is the last plain entry in the group; the *_New entries that follow switch
            /// their path by platform.
            /// </summary>
            public static FileImageSource RegisterIcon = new FileImageSource { File = "RegisterIcon.png" };

            public static FileImageSource ALLogo = new FileImageSource{File="ALLogo.png"};
            public static FileImageSource ALTab = new FileImageSource { File = "ALTab.png" };
            /// <summary>
            /// Every *_New field in this class uses the same rule as Icons.GoodsManage_New: on iOS
            /// the file is read from a "./NewIcons/" path and elsewhere by bare name, decided once
            /// when LargeIcons is initialized.
            /// </summary>
            public static FileImageSource StockInC_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/StockInC_New.png" : "StockInC_New.png" };
            public static FileImageSource OrderManage_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/OrderManage_New.png" : "OrderManage_New.png" };
            public static FileImageSource StockOut_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/StockOut_New.png" : "StockOut_New.png" };
            public static FileImageSource Inventory_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Inventory_New.png" : "Inventory_New.png" };
            public static FileImageSource StockInT_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/StockInT_New.png" : "StockInT_New.png" };
            public static FileImageSource EarlyWarningRecord_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/EarlyWarningRecord_New.png" : "EarlyWarningRecord_New.png" };
            public static FileImageSource Warehouse_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Warehouse_New.png" : "Warehouse_New.png" };
            public static FileImageSource Bin_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Bin_New.png" : "Bin_New.png" };
            public static FileImageSource Statistics_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Statistics_New.png" : "Statistics_New.png" };
            public static FileImageSource Purchase_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Purchase_New.png" : "Purchase_New.png" };
            public static FileImageSource Returns_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Returns_New.png" : "Returns_New.png" };
            public static FileImageSource CargoDamage_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/CargoDamage_New.png" : "CargoDamage_New.png" };
            public static FileImageSource Warning_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/Warning_New.png" : "Warning_New.png" };
            public static FileImageSource InventoryCheck_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/InventoryCheck_New.png" : "InventoryCheck_New.png" };
            public static FileImageSource WarehouseTransfer_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/WarehouseTransfer_New.png" : "WarehouseTransfer_New.png" };
            /// <summary>
            /// Like the other *_New fields, this one keeps its field name's spelling in both the
            /// iOS and the bare file name.
            /// </summary>
            public static FileImageSource WarnningSet_New = new FileImageSource { File = Device.RuntimePlatform == Device.iOS ? "./NewIcons/WarnningSet_New.png" : "WarnningSet_New.png" };

        }

        /// <summary>
        /// Tab images come in plain and "_On" pairs (Home, Record, Inventory, User), so a tab can
        /// switch between the two versions; Tab1 to Tab3 point at banner files instead.
        /// </summary>
        public class TabImages
        {
            static public FileImageSource Tab1 = new FileImageSource { File = "Banner1.png" };
            static public FileImageSource Tab2 = new FileImageSource { File = "Banner2.png" };
            static public FileImageSource Tab3 = new FileImageSource { File = "Banner3.png" };
            static public FileImageSource Home = new FileImageSource { File = "Home.png" };
            static public FileImageSource Home_On = new FileImageSource { File = "Home_On.png" };
            static public FileImageSource Record = new FileImageSource { File = "Record.png" };
            static public FileImageSource Record_On = new FileImageSource { File = "Record_On.png" };
            static public FileImageSource Inventory = new FileImageSource { File = "Inventory.png" };
            static public FileImageSource Inventory_On = new FileImageSource { File = "Inventory_On.png" };
            static public FileImageSource User = new FileImageSource { File = "User.png" };
            static public FileImageSource User_On = new FileImageSource { File = "User_On.png" };
            static public FileImageSource Task = new FileImageSource { File = "Task.png" };
            /// <summary>
            /// These last two have no "_On" partner in this class.
            /// </summary>
            static public FileImageSource QuantityWarning = new FileImageSource { File = "QuantityWarning.png" };
            static public FileImageSource DateWarning = new FileImageSource { File = "DateWarning.png" };
        }
        /// <summary>
        /// General images that are not icons, such as placeholders, banners and a background.
        /// </summary>
        public class Images
        {
            public static FileImageSource Upload = new FileImageSource { File = "Upload.png" };
            /// <summary>
            /// An image for when there is no picture to show; it can be used as a fallback wherever
            /// a picture is missing.
            /// </summary>
            public static FileImageSource NoImage = new FileImageSource { File = "NoImage.png" };
            public static FileImageSource Banner = new FileImageSource { File = "Banner.png" };
            public static FileImageSource ALPay = new FileImageSource { File = "ALPay.png" };
            public static FileImageSource Nothing = new FileImageSource { File = "Nothing.png" };
            public static FileImageSource Banner_New = new FileImageSource { File = "Banner_New.png" };
            /// <summary>
            /// The field name keeps the file's lowercase spelling.
            /// </summary>
            public static FileImageSource prop_bg = new FileImageSource { File = "prop_bg.png" };
        }

        public static class DrawImage
        {
        }

        /// <summary>
        /// A nested static class named FontFamily, so code that also uses the FontFamily property
        /// of Xamarin views must write StyleKit.FontFamily to get this one.
        /// </summary>
        public static class FontFamily
        {
            /// <summary>
            /// A plain static string, not a const, so it is read at run time and can be reassigned.
            /// </summary>
            public static string Avenir_Book = "Avenir-Book";
        }
    }
}
