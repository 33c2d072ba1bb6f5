/*
 * Sets up a purchase dialog's price displays and buy buttons, using NGUI labels, sprites and
 * UIEventListener, for one of two layouts: a single price or a choice of two currencies. Each
 * SetMoney overload shows or hides the same six objects, picks sprite names and binds click
 * handlers from the public delegate fields. Callers must assign those delegates before calling
 * SetMoney, because each value is copied into the listener at that moment.
 */
using UnityEngine;

public class DisplayWidgetSetButton : MonoBehaviour {

    public GameObject infoLabel;
    public GameObject moneyImage;
    public GameObject otherMoneyImage;
    public UILabel moneyLabel;
    public UILabel otherMoneyLabel;
    public GameObject moneyBuyButton;
    public GameObject moneyBuyButton2;             
    public GameObject otherMoneyBuyButton2;
    public GameObject CancelButton;
        
    /// <summary>
    /// Read only when SetMoney runs; reassigning a field afterwards leaves the already-bound button
    /// handler unchanged.
    /// </summary>
    public UIEventListener.VoidDelegate OnClickSureBuyMoney1;
    public UIEventListener.VoidDelegate OnClickSureBuyMoney2;
    public UIEventListener.VoidDelegate OnClickSureBuyOtherMoeny2;
    public UIEventListener.VoidDelegate OnClickCancel;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Single-price layout: when isHave is true, moneyNumber goes into the info label and the price
    /// image is hidden; otherwise it goes into moneyLabel beside the visible price image.
    /// </summary>
    public void SetMoney(string moneyNumber, bool isHave)
    {
        if (isHave)
        {
            infoLabel.GetComponent<UILabel>().text = moneyNumber;
            if (!infoLabel.activeSelf)
            {
                infoLabel.SetActive(true);
            }
            if (moneyImage.activeSelf)
            {
                moneyImage.SetActive(false);
            }
            moneyBuyButton.GetComponent<UISprite>().spriteName = "sc_yes";
        }
        else
        {
            moneyLabel.text = moneyNumber;
            // Puts the price image at x = -70, keeping y and z; the two-currency overload moves it
            // to -220, so each overload must set its own position.
            moneyImage.transform.localPosition = new Vector3(-70, moneyImage.transform.localPosition.y, moneyImage.transform.localPosition.z);
            if (!moneyImage.activeSelf)
            {
                moneyImage.SetActive(true);
            }
            if (infoLabel.activeSelf)
            {
                infoLabel.SetActive(false);
            }
            moneyBuyButton.GetComponent<UISprite>().spriteName = "sc_buy0";
        }

        // Runs for both isHave cases: hides the two-currency image and buttons and shows the
        // single buy button.
        if (otherMoneyImage.activeSelf)
        {
            otherMoneyImage.SetActive(false);
        }
        if (!moneyBuyButton.activeSelf)
        {
            moneyBuyButton.SetActive(true);
        }
        if (moneyBuyButton2.activeSelf)
        {
            moneyBuyButton2.SetActive(false);
        }
        if (otherMoneyBuyButton2.activeSelf)
        {
            otherMoneyBuyButton2.SetActive(false);
        }
        // Assignment replaces any handler bound earlier rather than adding to it, so switching
        // layouts never stacks callbacks.
        UIEventListener.Get(moneyBuyButton).onClick = OnClickSureBuyMoney1;
        UIEventListener.Get(CancelButton).onClick = OnClickCancel;
    }

    /// <summary>
    /// Two-currency layout: hides the single buy button and the info label and shows both buy buttons and both price
    /// images, the first button enabled only when canGold is true.
    /// </summary>
    public void SetMoney(string moneyNumber, string otherMoneyNumber, bool canGold)
    {
        moneyLabel.text = moneyNumber;
        otherMoneyLabel.text = otherMoneyNumber;
        // With canGold false the collider is off, so the button ignores clicks while still showing
        // the sc_buy_jb2 sprite.
        moneyBuyButton2.GetComponent<BoxCollider>().enabled = canGold;
        if (canGold)
        {
            moneyBuyButton2.GetComponent<UISprite>().spriteName = "sc_buy_jb1";
        }
        else
        {
            moneyBuyButton2.GetComponent<UISprite>().spriteName = "sc_buy_jb2";
        }        
        moneyImage.transform.localPosition = new Vector3(-220, moneyImage.transform.localPosition.y, moneyImage.transform.localPosition.z);

        if (!moneyImage.activeSelf)
        {            
            moneyImage.SetActive(true);
        }
        if (!otherMoneyImage.activeSelf)
        {
            otherMoneyImage.SetActive(true);
        }
        if (infoLabel.activeSelf)
        {
            infoLabel.SetActive(false);
        }
        if (moneyBuyButton.activeSelf)
        {
            moneyBuyButton.SetActive(false);
        }
        if (!moneyBuyButton2.activeSelf)
        {
            moneyBuyButton2.SetActive(true);
        }
        if (!otherMoneyBuyButton2.activeSelf)
        {
            otherMoneyBuyButton2.SetActive(true);
        }
        // Binds only the two-currency buttons; the hidden single buy button keeps whatever handler
        // it had before.
        UIEventListener.Get(moneyBuyButton2).onClick = OnClickSureBuyMoney2;
        UIEventListener.Get(otherMoneyBuyButton2).onClick = OnClickSureBuyOtherMoeny2;
        UIEventListener.Get(CancelButton).onClick = OnClickCancel;
    }

}
