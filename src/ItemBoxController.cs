/*
 * Sets up one item box: BodyImageSetup stores the series and doll number, loads the image material
 * for that pair from Resources, or for file number 999 when blRandom is true, and always gives the
 * body the first material in matBodys.
 */
using UnityEngine;

public class ItemBoxController : MonoBehaviour {

	public Material[] matBodys;



    public GameObject myBody;
    public GameObject myImage;
    public int mySeriesNumber;
    public int myDollNumber;

    public void BodyImageSetup(int series,int dollNumber,bool blRandom){
        mySeriesNumber = series;
        myDollNumber = dollNumber;

        int fileNumber = myDollNumber;
        if(blRandom)
        {
            fileNumber = 999;
        }

        myImage.GetComponent<MeshRenderer>().material = Resources.Load<Material>(ResourcePath.ItemMaterialPath(mySeriesNumber,fileNumber));

        myBody.GetComponent<MeshRenderer> ().material = matBodys [0];
	}

}
