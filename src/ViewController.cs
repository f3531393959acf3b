/*
 * Base class for navigation views. It requires a RectTransform, looks it up once on first access
 * and caches it, and offers empty Title and SubTitle that subclasses override.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class ViewController: MonoBehaviour {

    RectTransform cachedTransform;

    public RectTransform CachedRectTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = GetComponent<RectTransform>();
            }
            return cachedTransform;
        }
    }
    
    // Navigationで利用するためのタイトル情報
    public virtual string Title { get { return ""; } set { } }
    public virtual string SubTitle { get { return ""; } set { } }
    
}
