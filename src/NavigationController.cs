using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stack of views: the pushed view is shown with its title and subtitle, the one below is hidden.
/// </summary>
public class NavigationController : MonoBehaviour
{
    [SerializeField]
    Text txtTitle;
    [SerializeField]
    Text txtSubTitle;

    Stack<ViewController> views = new Stack<ViewController>();

    public void Push(ViewController view) {
        if (views.Count > 0) {
            views.Peek().gameObject.SetActive(false);
        }
        views.Push(view);
        view.gameObject.SetActive(true);
        txtTitle.text = view.Title;
        txtSubTitle.text = view.SubTitle;
    }

    // Takes the top view off and hides it; the one beneath is pushed again to show it with its titles.
    public void Pop() {
        if (views.Count > 1) {
            views.Pop().gameObject.SetActive(false);
            Push(views.Pop());
        }
    }
}
