/*
 * Shows the 3D model of the selected prize. PrizeUpdate clears the previous model, and if the item
 * is owned it loads the model, parents it under prizeParent and sets it bobbing. The particle
 * effect is switched on or off to match ownership.
 */
using UnityEngine;
using DG.Tweening;

public class MascotPrizeItemSceneController : MonoBehaviour
{
    [SerializeField] private GameObject prizeParent;
    private Vector3 dollState = new Vector3(0f, 0.28f, -5.792f);
    [SerializeField] private GameObject particleObj;

    private GameObject myobj;
    
    private GameObject selected;
    private PrizeItem myitem;
    private int itemCount;

    public void  PrizeUpdate(PrizeItem item)
    {
        // Destroy takes effect at the end of the frame, and the loop visits only the children
        // present now, so the newly loaded model is not removed.
        foreach (Transform n in prizeParent.transform) {
            Destroy(n.gameObject);
        }

        myitem = item;
        itemCount = GameManager.instance.PrizeCurrentCountFromID(item.id);
        
        if (GameManager.instance.PrizeCurrentCountFromID(item.id) > 0)
        { myobj = (GameObject)Instantiate(Resources.Load(ResourcePath.ItemModelPath(item.seriesNo, item.id)), 
                dollState, Quaternion.identity);
            myobj.transform.parent = prizeParent.transform;
            // Moves local Y to 0.05 over two seconds and back, forever, because -1 loops with Yoyo
            // reverses each cycle.
            myobj.transform.DOLocalMoveY(0.05f, 2f).
                SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            myobj.transform.DOPlay();
            particleObj.SetActive(true);
        }
        else
        {
            particleObj.SetActive(false);
        }

    }    

    public void TappedShare()
    {
        GameManager.instance.OpenShare();
    }

    public void TappedBack()
    {
        AppSound.instance.PlayStart0();
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.TITLE);
    }
}
