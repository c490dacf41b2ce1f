// Stand-in for ScrollSnapRect, a paged scroll view script from outside this project: its pages are its
// children, and the host sets the page that the user has swiped to.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public int _currentPage;

    public int _pageCount
    {
        get { return transform.childCount; }
    }
}
