using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prize-set cell holding a checkbox, title and item images; it has no behaviour yet.
/// </summary>
public class PrizeCellController : MonoBehaviour
{
    [SerializeField]
    GameObject  chkbox;
    [SerializeField]
    Text        cellTitle;
    [SerializeField]
    Image[]     itemImgs;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
