using UnityEngine;

namespace Util
{
    /// <summary>
    /// Paths of the game's assets under Resources.
    /// </summary>
    public static class File
    {
        public const string DIRECTORY_SOUND_AREA = "Sounds/Area/";
        public const string DIRECTORY_SOUND_PLAYER = "Sounds/Player/";
        public const string DIRECTORY_PLAYER = "Player/";
        public const string DIRECTORY_MAP = "Map/";
        public const string DIRECTORY_LOCALIZATION = "Localization/";

        /// <summary>
        /// Art made for the current language, e.g. "Localization/en/choarms_06".
        /// </summary>
        public static string LocalizationResource(string file)
        {
            return DIRECTORY_LOCALIZATION + Lang.GetLanguage().ToString() + "/" + file;
        }

        /// <summary>
        /// Art shared by every language, e.g. "Localization/All/minimap1".
        /// </summary>
        public static string LocalizationResourceAll(string file)
        {
            return DIRECTORY_LOCALIZATION + "All/" + file;
        }

        public static string LocalizationResourceInter(string file)
        {
            return LocalizationResource("Interface/" + file);
        }

        public static string LocalizationResourceIconItems(string file)
        {
            return LocalizationResourceAll("IconItems/" + file);
        }

        /// <summary>
        /// A data file or model of one map, e.g. "Map/2/Height".
        /// </summary>
        public static string MapResource(Map.Location location, string file)
        {
            return DIRECTORY_MAP + ((int)location).ToString() + "/" + file;
        }

        /// <summary>
        /// The default body part of a class, e.g. "Player/ArmorClass01" for DW and
        /// "Player/HelmClass202" for BK: the class number, after 2 for the second class and 3 for
        /// the third (MG2 and DL2 wear the third-class parts).
        /// </summary>
        public static string BodyStorageDir(Player.Class Class, string part)
        {
            string number = "01";

            switch (Class)
            {
                case Player.Class.DW: number = "01"; break;
                case Player.Class.SM: number = "201"; break;
                case Player.Class.SM3: number = "301"; break;
                case Player.Class.DK: number = "02"; break;
                case Player.Class.BK: number = "202"; break;
                case Player.Class.BK3: number = "302"; break;
                case Player.Class.ELF: number = "03"; break;
                case Player.Class.MELF: number = "203"; break;
                case Player.Class.MELF3: number = "303"; break;
                case Player.Class.MG: number = "04"; break;
                case Player.Class.MG2: number = "304"; break;
                case Player.Class.DL: number = "05"; break;
                case Player.Class.DL2: number = "305"; break;
                case Player.Class.SUM: number = "06"; break;
                case Player.Class.SUM2: number = "206"; break;
                case Player.Class.SUM3: number = "306"; break;
                case Player.Class.RF: number = "07"; break;
                case Player.Class.RF2: number = "307"; break;
            }

            return DIRECTORY_PLAYER + part + "Class" + number;
        }
    }
}
