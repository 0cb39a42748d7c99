using UnityEngine;

/// <summary>
/// Pages through its children one at a time; the character shop reads _currentPage as the index of
/// the character on show.
/// </summary>
public class ScrollSnapRect : MonoBehaviour
{
    [HideInInspector]
    public int _currentPage;

    // Use this for initialization
    void Start()
    {
        ShowPage();
    }

    public void NextScreen()
    {
        if (_currentPage < transform.childCount - 1)
        {
            SetPage(_currentPage + 1);
        }
    }

    public void PreviousScreen()
    {
        if (_currentPage > 0)
        {
            SetPage(_currentPage - 1);
        }
    }

    /// <summary>
    /// Shows the page and hands it to the shop, so that buy and choose follow the character on show.
    /// </summary>
    void SetPage(int page)
    {
        _currentPage = page;
        ShowPage();
        FindObjectOfType<ShopCharManager>().SetStateBuy(page);
    }

    void ShowPage()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(i == _currentPage);
            i++;
        }
    }
}
