//UIタッチの使用可能領域をだす
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform canvas;
    public RectTransform panel;

    /// <summary>
    /// Starts as an empty rect, so the first Update always applies the area.
    /// </summary>
    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    Rect GetSafeArea()
    {
        return new Rect(0f, 0f, Screen.width, Screen.height);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void ApplySafeArea(Rect area)
    {
        var anchorMin = area.position;
        var anchorMax = area.position + area.size;

        // Converts pixels to 0–1 anchors, e.g. a full 1080x1920 area gives anchors (0,0) to (1,1).
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;

        lastSafeArea = area;
    }

    // Update is called once per frame
    void Update()
    {
        var safeArea = GetSafeArea();
        // Reapplies only when the rect changes, such as after a resolution or orientation change.
        if (safeArea != lastSafeArea) ApplySafeArea(safeArea);

    }



}
