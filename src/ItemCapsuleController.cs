/*
 * Stores a series and prize number and loads the material that ResourcePath.ItemMaterialPath gives
 * for them onto myImage's MeshRenderer.
 */
using UnityEngine;
    /// <summary>
    /// 景品カプセルの貼り付け
    /// </summary>
public class ItemCapsuleController : MonoBehaviour
{
    public GameObject myImage;
    public int mySeriesNumber;
    public int myPrizeNumber;

    public void BodyImageSetup(int series, int dollNumber)
    {
        mySeriesNumber = series;
        myPrizeNumber = dollNumber;
        this.myImage.GetComponent<MeshRenderer>().material = Resources.Load<Material>( ResourcePath.ItemMaterialPath( this.mySeriesNumber, this.myPrizeNumber ) );
    }
}
