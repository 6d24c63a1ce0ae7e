/*
 * Reads font sizes for four size steps and two URLs from an INI file, using the sections fontsize,
 * update and support. Load must run before GetFontSize, since Load creates the size array. When
 * the file is missing, Load fills the built-in sizes 10, 12, 16 and 20 and sets both URLs to empty
 * strings.
 */
using System;
using System.IO;
using System.Text;
using landera.io.ini;

namespace osciroi.setting {
    /// <summary>
    /// Osciroi.exeと同じフォルダにあるdata/config.iniファイルから設定をロードする
    /// </summary>
    public class OsciroiConfig {
        /// <summary>
        /// フォントサイズの文字インデックス
        /// </summary>
        public enum FontSizeIndex {
            Small = 0,
            Medium = 1,
            Large = 2,
            XLarge = 3
        }

        /// <summary>
        /// Has to equal the number of FontSizeIndex members, because each member's value indexes
        /// the fontsize array.
        /// </summary>
        private const int fontSizeCount = 4;             //フォントサイズの種類数
        private const int initSmallFontSize = 10;        //小サイズのデフォルト値
        private const int initMediumFontSize = 12;       //中サイズのデフォルト値
        private const int initLargeFontSize = 16;        //大サイズのデフォルト値
        private const int initXLargeFontSize = 20;       //特大サイズのデフォルト値
        private int[] fontsize;                  //フォントサイズ

        private string updateServerResource;

        private string ResisupportURL;               //作者のレジサポURL

        public string UpdateSiteUrl {
            get { return updateServerResource; }
        }

        public string ResiSupportURL {
            get { return ResisupportURL; }
        }

        /// <summary>
        /// Throws if Load has not run yet, because fontsize is created only there.
        /// </summary>
        public int GetFontSize(FontSizeIndex index) {
            // The enum value is the array slot; for example, Large gives fontsize[2].
            return fontsize[(int)index];
        }

        /// <summary>
        /// 引数のファイルからOsciroiの設定を読み込む
        /// </summary>
        /// <param name="file">.exeファイルと同じフォルダにある設定</param>
        public void Load(string file, Encoding encode) {
            Ini ini = new Ini();
            // Every Load call builds a fresh array, so sizes from an earlier call never carry
            // over.
            fontsize = new int[fontSizeCount];

            try {
                // Only a missing file is handled here; any other failure to read the file
                // propagates to the caller.
                ini.Load(file, encode);
            }
            catch (FileNotFoundException) {
                //文字サイズをデフォルト値から設定して終了

                fontsize[(int)FontSizeIndex.Small] = initSmallFontSize;
                fontsize[(int)FontSizeIndex.Medium] = initMediumFontSize;
                fontsize[(int)FontSizeIndex.Large] = initLargeFontSize;
                fontsize[(int)FontSizeIndex.XLarge] = initXLargeFontSize;
                this.ResisupportURL = "";
                this.updateServerResource = "";
                return;
            }
            // Selects the section before the reads below, which then look up keys in that section.
            ini.SetSection("fontsize");

            try {
                // Each key read is given the matching built-in size as its second argument.
                fontsize[(int)FontSizeIndex.Small] = ini.GetValue("small", initSmallFontSize);
                fontsize[(int)FontSizeIndex.Medium] = ini.GetValue("medium", initMediumFontSize);
                fontsize[(int)FontSizeIndex.Large] = ini.GetValue("large", initLargeFontSize);
                fontsize[(int)FontSizeIndex.XLarge] = ini.GetValue("xlarge", initXLargeFontSize);
            }
            catch (Exception) {
            }
            //Update URLを取得
            ini.SetSection("update");
            // Both URL reads use the same key name, url; the section selected just before each
            // read tells them apart.
            updateServerResource = ini.GetValue("url", "");
            ini.SetSection("support");
            ResisupportURL = ini.GetValue("url", "");
        }

    }
}
