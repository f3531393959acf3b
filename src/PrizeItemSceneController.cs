/*
 * Shows the 3D models of the held prizes in one prize set, each placed at a fixed slot and bobbing
 * up and down, and handles the back button to the title scene.
 */
using UnityEngine;
using DG.Tweening;

public class PrizeItemSceneController : MonoBehaviour {
    [SerializeField]
    GameObject                      prizeParent;

    GameObject selected;

    /// <summary>
    /// Three slots, matching the three positions in dollState.
    /// </summary>
    GameObject[] objs = new GameObject[3];

    /// <summary>
    /// World positions for the left, centre and right models; the centre one uses a different z
    /// from the two sides.
    /// </summary>
    Vector3[] dollState = new Vector3[3]
    {
        new Vector3(-0.33f,0.257f,-5.9f),
		new Vector3(0f,0.257f,-5.53f),
		new Vector3(0.33f,0.257f,-5.9f)
    };


    public void PrizeUpdate(PrizeSetData prizeset) {

		// Clears the models of a previous set; Unity destroys them at the end of the frame.
		foreach( Transform n in prizeParent.transform ) {
			GameObject.Destroy(n.gameObject);
		}

        int i = 0;
        // i advances for every id, held or not, so each model keeps the slot of its position in
        // the set and an unheld prize leaves a gap. A held prize past the third id would index
        // beyond dollState.
        foreach(int n in prizeset.prizeIds) {

            if (GameManager.instance.PrizeCurrentCountFromID(n) > 0) {
                objs[i]=(GameObject)Instantiate(Resources.Load(ResourcePath.ItemModelPath(prizeset.seriesNo,n)),dollState[i],Quaternion.identity);
                objs[i].transform.parent = prizeParent.transform;
                // Moves between the current local Y and 0.31 over 2 seconds each way, repeating
                // forever.
                objs[i].transform.DOLocalMoveY(0.31f,2f).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);
                objs[i].transform.DOPlay();
            }
            i++;
        }
    }


    public void TappedShare() {
    }

    public void TappedBack() {
        AppSound.instance.PlayStart0();
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.TITLE);
    }
}
