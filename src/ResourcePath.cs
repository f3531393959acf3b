/*
 * Builds string paths for item images, item materials, upgrade icons, item models and series
 * images from integer ids. Every method is static and only assembles strings; none loads an asset
 * or checks that one exists. The paths carry no file extension. Unknown ids come back as an empty
 * string from UpgradeIconPath and SeriesPath but as null from ItemModelPath, so callers must
 * handle both results.
 */
using UnityEngine;

/// <summary>
/// Resoucesフォルダのパス定義
/// </summary>
public class ResourcePath : MonoBehaviour {
    /// <summary>
    /// アイテム画像のパス
    /// </summary>
    public static string ItemImagePath(int series,int number) {
        // D2 pads to at least two digits: number 3 gives "...ib1image03", 12 gives
        // "...ib1image12", and 123 stays "...ib1image123".
        return "Images/itemimage1/tex/ib1image" + number.ToString("D2");
    }  
    /// <summary>
    /// アイテム用のマテリアルのパス
    /// </summary>
    public static string ItemMaterialPath(int series,int number) {
        // Uses the same two-digit padding as ItemImagePath, so a given number yields matching
        // suffixes, e.g. 3 gives "...mat_ibimage03".
        return "Images/itemimage1/mat/mat_ibimage" + number.ToString("D2");
    }  
    /// <summary>
    /// アップグレード画像のパス
    /// </summary>
    public static string UpgradeIconPath(int machine,int number) {
        const string upgrade = "Images/upgradeicons/powerup";
        // Starts empty so any unmatched machine or number returns "" rather than null.
        string path = "";
        // Only machine 0 has icons; its numbers 0, 1 and 2 append a suffix to the shared prefix,
        // e.g. machine 0, number 1 gives "Images/upgradeicons/powerupSlow".
        switch (machine) {
            case 0:
                switch (number) {
                    case 0:
                        path = upgrade + "Arm";
                        break;
                    case 1:
                        path = upgrade + "Slow";
                        break;
                    case 2:
                        path = upgrade + "Q";
                        break;
                        // Any other number for machine 0 leaves path as the empty string.
                        default:
                        break;
                }
                break;
            default:
                path = "";
                break;
        }
        return path;
    }  
    /// <summary>
    /// アイテムモデルのパス
    /// </summary>
    public static string ItemModelPath(int series,int number) {
        const string modelFolder = "Prefab/Items/Doll/";
        // Starts null, unlike the other methods, so an id matched by no branch below returns null.
        string path = null;
        // Any number below 100, negatives included, is formatted into the file name: 7 gives
        // "Prefab/Items/Doll/0_Query/SD_QUERY_07", while -5 gives "SD_QUERY_-05".
        if (number < 100) {
            //クエリちゃん系列
            path = modelFolder + "0_Query/SD_QUERY_" + number.ToString("D2");
        } else if (number >= 100 && number < 110) {
            // The ranges 100–109, 110–119 and 120–129 each collapse to a single model, so 100 and
            // 105 both resolve to "0_UsaP/SD_USAP_01".
            path = modelFolder + "0_UsaP/SD_USAP_01";
        } else if (number >= 110 && number < 120) {
            path = modelFolder + "0_Liz/SD_LIZ_01";
        } else if (number >= 120 && number < 130) {
            path = modelFolder + "0_UsaJiro/SD_USAJIRO_01";
        } else {
            // From 130 up only the exact ids listed resolve; gaps such as 130–199, 202 or 212
            // match no case, and with no default the method returns null.
            switch (number) {
                case 200:
                    path = modelFolder + "1_Pronama/PronamaChan00";
                    break;
                case 201:
                    path = modelFolder + "1_Pronama/AcrylPronamaChan";
                    break;
                case 210:
                    path = modelFolder + "2_HSP/HSP_Tamane00";
                    break;
                case 220:
                    path = modelFolder + "3_Sistan/SD_Sistan01";
                    break;
                case 221:
                    path = modelFolder + "3_Sistan/Sistan00";
                    break;
                case 222:
                    path = modelFolder + "3_Sistan/Sistan01";
                    break;
                case 223:
                    path = modelFolder + "3_Sistan/Sistan02";
                    break;
                case 230:
                    path = modelFolder + "4_Oniko/SD_Oniko00";
                    break;
                case 240:
                    path = modelFolder + "5_Kusuriya/SD_Ryouka00";
                    break;
                case 250:
                    path = modelFolder + "6_Hoyako/Hoyako00";
                    break;
                case 260:
                    path = modelFolder + "7_Zunko/Zunko00";
                    break;
                case 261:
                    path = modelFolder + "7_Zunko/Itako00";
                    break;
                case 262:
                    path = modelFolder + "7_Zunko/Kiritan00";
                    break;
                case 270:
                    path = modelFolder + "8_Tuina/Tuinachan00";
                    break;
                case 280:
                    path = modelFolder + "9_Imizu/Imizuchan";
                    break;
                case 290:
                    path = modelFolder + "10_Tsugumi/Tsugumi00";
                    break;
                case 291:
                    path = modelFolder + "10_Tsugumi/Fumika00";
                    break;
                case 300:
                    path = modelFolder + "11_Aichan/Aichan00";
                    break;
                case 310:
                    path = modelFolder + "12_AnzuKonoha/Anzu00";
                    break;
                case 311:
                    path = modelFolder + "12_AnzuKonoha/Konoha00";
                    break;
                case 320:
                    path = modelFolder + "13_Sunokotan/Sunokotan00";
                    break;
                case 321:
                    path = modelFolder + "13_Sunokotan/Arumisan00";
                    break;
                case 322:
                    path = modelFolder + "13_Sunokotan/Nanamechan00";
                    break;
                case 323:
                    path = modelFolder + "13_Sunokotan/Kuuchan00";
                    break;
                case 330:
                    path = modelFolder + "14_Ocutan/Ocutan00";
                    break;
                case 340:
                    path = modelFolder + "15_Maki/Maki00";
                    break;
                case 350:
                    path = modelFolder + "16_Seika/Seika00";
                    break;
                case 360:
                    path = modelFolder + "17_Hanon/Hanon00";
                    break;
                case 361:
                    path = modelFolder + "17_Hanon/Hanon01";
                    break;
                case 370:
                    path = modelFolder + "18_Etan/Etan00";
                    break;
                case 371:
                    path = modelFolder + "18_Etan/Etan01";
                    break;
                case 380:
                    path = modelFolder + "19_Olio/OlioSan00";
                    break;
                case 381:
                    path = modelFolder + "19_Olio/OlioSan01";
                    break;
                case 390:
                    path = modelFolder + "20_Uray/Uray00";
                    break;
                case 391:
                    path = modelFolder + "20_Uray/Uray01";
                    break;
                case 392:
                    path = modelFolder + "20_Uray/Uray02";
                    break;
                case 400:
                    path = modelFolder + "21_Saku/Saku00";
                    break;
                case 401:
                    path = modelFolder + "21_Saku/Saku01";
                    break;
                case 410:
                    path = modelFolder + "22_Mikoto/Mikoto00";
                    break;
                case 411:
                    path = modelFolder + "22_Mikoto/Mikoto01";
                    break;
            }
        }
        return path;
    }
    /// <summary>
    /// シリーズのパス
    /// </summary>
    public static string SeriesPath(int number) {
        // The folder path ends with a slash; number 0 gives "Images/series/querychan/".
        const string seriesFolder = "Images/series/";
        string path = "";
        switch (number) {
            case 0:
                //クエリちゃん系列
                path = seriesFolder + "querychan/";
                break;
            // Any other number returns the empty string.
            default:
                break;
        }
        return path;
    }
}
