/*
 * Maps a beam kind number to its icon sprite loaded from Resources; kinds 1 to 12 each have their
 * own icon and any other value gets the default one.
 */
using UnityEngine;

public class ImagesCommon : MonoBehaviour
{
    //ビームのアイコンを返す
    public static Sprite BeamIconImage(int kind)
    {
        Sprite sprite;

        // Resources.Load returns null when no sprite exists at the path, and that null is returned
        // unchanged.
        switch (kind)
        {
            case 1:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_star");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_hart");
                break;
            case 3:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_piyo");
                break;
            case 4:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_sonic");
                break;
            case 5:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_beam");
                break;
            case 6:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_wa");
                break;
            case 7:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_face");
                break;
            case 8:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_mekara");
                break;
            case 9:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_crystal");
                break;
            case 10:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_tama");
                break;
            case 11:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_fantasy");
                break;
            case 12:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_burst");
                break;
            // Covers 0, negative numbers and anything above 12.
            default:
                sprite = Resources.Load<Sprite>("UI/BeamIcons/beamico_syoki");
                break;
        }
        return sprite;
    }
}
