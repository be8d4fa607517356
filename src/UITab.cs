/*
 * Base for paged UI tabs: ChangePageNumber clamps the page, then calls the overridable SetButtons
 * and UpdatePanel hooks, which subclasses fill in to redraw.
 */
using UnityEngine;

public class UITab : GameClass {
	public string tabName;
	public int pageNumber;
	public Transform panel;
	public bool hideMovePanel;
	public bool showGems;
	public bool showBossPoints;


	public virtual string GetTabName () {
		return tabName;
	}

	

	public virtual int GetMaxPageNumber () {
		return 1;
	}

	/// <summary>
	/// Clamps to 0..GetMaxPageNumber(); with the base maximum of 1, page 1 plus 1 stays 1 and page
	/// 0 minus 1 becomes 0.
	/// </summary>
	public void ChangePageNumber (int modifier) {
        
        if (pageNumber + modifier > GetMaxPageNumber()) {
            pageNumber = GetMaxPageNumber();
        } else if (pageNumber + modifier < 0) {
            pageNumber = 0;
        } else {
            pageNumber = pageNumber + modifier;
        }

        SetButtons();
        UpdatePanel();
	}

	public virtual void SetButtons () {

	}

	public virtual void UpdatePanel () {

	}

    public virtual void UpdateTime () {

    }

	public void HideTab () {
		panel.gameObject.SetActive (false);
        SetButtons();
        UpdatePanel();
	}

     /// <summary>
     /// Unlike HideTab, showing does not refresh buttons or panel, so content is only as fresh as
     /// the last UpdatePanel call.
     /// </summary>
     public void ShowTab () {
		panel.gameObject.SetActive (true);
        
    }

	/// <summary>
	/// Shown one-based: page 0 with the base maximum 1 reads "1/2".
	/// </summary>
	public string GetPageNumberAsString () {
		return (pageNumber + 1).ToString () + "/" + (GetMaxPageNumber () + 1).ToString ();
	}
}
