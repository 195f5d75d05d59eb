/*
 * Runs a character-selection carousel. Model prefabs are placed on a circle under a center object,
 * and that center is rotated one step per arrow press in FixedUpdate while m_Index tracks the
 * front model. After each step, the chosen character's ownership and price are read from the
 * Soomla inventory, and the buy/select button is set to match. Purchases go through BuyItem, and a
 * coroutine then checks the balance 0.3 s later. Every inventory read is skipped when no "Store"
 * object exists, so TempCurrency stays zero and any nonzero price shows as not enough.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ChociePlayerUI : MonoBehaviour
{
	public GameObject ChoiceWhirlingItemCenter;
	/// <summary>
	/// Rotation state: IsLeft sets the direction, Rolling blocks new presses mid-spin, Speed is in
	/// degrees per second, and RollingCount and CurrentCount are the degrees turned so far and the
	/// target.
	/// </summary>
	bool IsLeft = false;
	bool Rolling = false;
	float Speed = 100;
	float m_Timer = 0F;
	float RollingCount = 0;
	float CurrentCount;
	int RollingTimes = 0;

	/// <summary>
	/// Index of the model facing the camera, kept in 0..m_Limit-1 by wrap-around.
	/// </summary>
	int m_Index;
	int m_Limit;
	/// <summary>
	/// Radius vector of the carousel; each model position is this vector rotated around the y axis.
	/// </summary>
	private Vector3 OriginPos = new Vector3(0, 0, -16.5f);
	public GameObject[] AllModlesPrefab;
	List<GameObject> AllModles = new List<GameObject>();

	public Image Currency;
	public Text Price;
	public Sprite[] CurrencysIcon;

	private float CircleAngle = 360;
	private float SingleAngle;
	private float AngleCount = 0;

    public Text[] BaseCurrency; //角色是否有足夠貨幣可購買
    public BuffGroupControl[] buffGroupControl;

    public Image ButtonDisplay;
    public Sprite[] ButtonStyle;
    public Button ChoiceBtn;
	public GameObject SelectUI;

    private GameObject checkIAP;

    public enum ButtonState
    { 
        CanChoice = 0,
        CanBuy = 1,
        Select = 2,
        NotEnough = 3,
        Disable = 4
    }
    private ButtonState buttonState;

    public GameObject BuyUI;
    public GameObject BuyMessageUI;

    public GameObject ShopUI;
    public enum DisplayState {
        Idle,
        Shop,
    };
    private ChociePlayerUI.DisplayState displayState;

    public GameObject[] CheckBuyMessages;

    public ParticleController _ParticleController;

    public Image NotEnoughCurrencyImage;

    /// <summary>
    /// Balances of the first two currencies, filled by UpdateBaseUI; ShowPrice compares slot 0 with
    /// the price and slot 1 with the soul cost.
    /// </summary>
    private int[] TempCurrency = new int[2];

	void InitModlePos()
	{
		// Equal spacing around the circle, e.g. 6 prefabs give 60 degrees each.
		SingleAngle = CircleAngle / AllModlesPrefab.Length;

		float Angle = 0;

		for (int i = 0; i < AllModlesPrefab.Length; i++)
		{
			// Rotates OriginPos by Angle around y; with x = 0 this gives (16.5·sin Angle, prefab's
			// y, −16.5·cos Angle), so Angle 90 lands at (16.5, y, 0).
			Vector3 newPos = new Vector3(OriginPos.x * Mathf.Cos(Angle * Mathf.PI / 180) - OriginPos.z * Mathf.Sin(Angle * Mathf.PI / 180), AllModlesPrefab[i].transform.position.y, OriginPos.z * Mathf.Cos(Angle * Mathf.PI / 180) + OriginPos.x * Mathf.Sin(Angle * Mathf.PI / 180));

			GameObject cloneModles = Instantiate(AllModlesPrefab[i], Vector3.zero, Quaternion.identity) as GameObject;
			cloneModles.transform.SetParent(ChoiceWhirlingItemCenter.transform);
			cloneModles.transform.localPosition = newPos;
			// Turns each model by its own angle so all of them face the same way relative to the
			// circle.
			cloneModles.transform.localRotation = Quaternion.Euler(new Vector3(270, 180 - Angle, 0));
			AllModles.Add(cloneModles);
			Angle += SingleAngle;
		}
	}

	private void Awake()
	{
        // A "Store" object gates inventory use; when present, devil000 is given once if unowned,
        // so a starting character is always owned.
        checkIAP = GameObject.Find("Store");
        if (checkIAP) { 
            if (Soomla.Store.StoreInventory.GetItemBalance("devil000") == 0)
            {
                Soomla.Store.StoreInventory.GiveItem("devil000", 1);
            }
        }
		// Must run before Start, which uses SingleAngle and AllModles.
		InitModlePos();
		m_Limit = AllModlesPrefab.Length;
		Service.GoogleADControl.Instance.HideBanner();
	}

	private void Start()
	{
        // Balances are loaded before UpdateInfoUI so ShowPrice compares against real values.
        UpdateBaseUI();
		Quatevia.Character.CharacterDataManager.Instance.init();
		m_Index = UserData.PlayerType.Instance.NowChoiceModle;
		// Turns the carousel straight to the saved choice without animation.
		ChoiceWhirlingItemCenter.transform.localRotation = Quaternion.Euler(new Vector3(0, m_Index * SingleAngle, 0));

		UpdateModle();
		UpdateInfoUI();
		_ParticleController.EnableParticleByName(Quatevia.Character.CharacterDataManager.Instance.getCharacterDataByIndex(m_Index).getName(), AllModles[m_Index].transform);
	}

	void FixedUpdate()
	{
		if (Rolling)
		{
			if (RollingCount < CurrentCount)
			{
                if (IsLeft)
                {
                    // Turns Speed degrees per second in the pressed direction until the target is
                    // reached.
                    ChoiceWhirlingItemCenter.transform.Rotate(0, Speed * Time.deltaTime, 0);
                }
                else
                {
                    ChoiceWhirlingItemCenter.transform.Rotate(0, -Speed * Time.deltaTime, 0);
                }
				RollingCount += Speed * Time.deltaTime;
			}
			else
			{
				// Snaps to the exact angle of m_Index, removing any overshoot from the last frame
				// step.
				FixAngle();
                UpdateInfoUI();
				UpdateModle();
				Rolling = false;
			}
		}

        // Balances are refreshed every fixed step, so changes made elsewhere such as in the shop
        // appear here.
        UpdateBaseUI();
	}

	private void FixAngle()
	{
		ChoiceWhirlingItemCenter.transform.localRotation = Quaternion.Euler(new Vector3(0, m_Index * SingleAngle, 0));
	}

    public void OnWhirligigBtn(bool isLeft)
	{
		// Presses during a spin are ignored, so each press moves exactly one step.
		if (Rolling)
		{
			return;
		}

		IsLeft = isLeft;
		Rolling = true;
		RollingTimes++;
		// RollingCount is never reset, so the target is cumulative: with 60-degree steps, the
		// first spin stops at 60 and the second at 120.
		CurrentCount = RollingTimes * SingleAngle;

        if (IsLeft)
		{
			// Wraps around, e.g. with 5 models the left arrow moves 4 to 0 and the right arrow
			// moves 0 to 4.
			m_Index = m_Index + 1 < m_Limit ? m_Index + 1 : 0;
		}
		else
		{
			m_Index = m_Index - 1 < 0 ? m_Limit - 1 : m_Index - 1;
		}

		// The particle effect switches to the new character at once, before the spin finishes.
		_ParticleController.EnableParticleByName(Quatevia.Character.CharacterDataManager.Instance.getCharacterDataByIndex(m_Index).getName(), AllModles[m_Index].transform);
	}

	private void UpdateBaseUI()
    {
        if (checkIAP == null) { return; }
        for (int i = 0; i < BaseCurrency.Length; i++)
        {
            // Reads the balance of the i-th currency defined in StoreInfo.Currencies.
            TempCurrency[i] = Soomla.Store.StoreInventory.GetItemBalance(Soomla.Store.StoreInfo.Currencies[i].ItemId);
            BaseCurrency[i].text = TempCurrency[i].ToString(); 
        }
	}

    private void UpdateInfoUI()
	{
		Quatevia.Character.CharacterData character = Quatevia.Character.CharacterDataManager.Instance.getCharacterDataByIndex(m_Index);

        if (checkIAP != null)
        {
            // A nonzero balance of the item named after the character means the character is
            // owned.
            if (Soomla.Store.StoreInventory.GetItemBalance(character.getName()) != 0)
            {
                Currency.gameObject.SetActive(false); //角色已購買
                ButtonDisplay.color = Color.white;

                if (m_Index == UserData.PlayerType.Instance.NowChoiceModle)
                {
                    UpdateBtnState(ButtonState.Select); //選擇的角色
                }
                else
                {
                    UpdateBtnState(ButtonState.CanChoice); //角色已購買，但沒有被選擇
                }
            }
            else
            {
                ShowPrice(character);
            }
        }
        else
        {
            ShowPrice(character);            
        }

        // buff
        ResetInfoUI();
		if (character.getBuffData().Count != 0)
		{
			for (int i = 0; i < character.getBuffData().Count; i++)
			{
				// Slot index is the trap type's offset from RePeInt, so RePeInt maps to
				// buffGroupControl[0].
				int TrapIndex = (int)character.getBuffData()[i].TrapType - (int)Quatevia.Config.TrapTypeConfig.RePeInt;
				buffGroupControl[TrapIndex].UpdateUI((int)character.getBuffData()[i].Compute, (int)character.getBuffData()[i].AppearCompute, character.getBuffData()[i].BuffValue, character.getBuffData()[i].AppearBuffValue);
			}
		}
	}

	private void UpdateModle()
	{
		for (int i = 0; i < AllModles.Count; i++)
		{
			if (m_Index == i)
			{
				// The front model is drawn at 0.15 and the others at 0.11.
				AllModles[i].gameObject.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
			}
			else
			{
				AllModles[i].gameObject.transform.localScale = new Vector3(0.11f, 0.11f, 0.11f);
			}
		}
	}

    private void ShowPrice(Quatevia.Character.CharacterData character)
    {
        // A price takes precedence over a soul cost; when both are zero the character is free and
        // can be chosen directly.
        if (character.getPrice() != 0)
        {
            // E.g. price 500 with a balance of 300 shows 500 in red and sets NotEnough.
            if (TempCurrency[0] < character.getPrice())
            {
                PriceUI(0, character.getPrice().ToString(), Color.red);
                NotEnoughCurrencyImage.sprite = CurrencysIcon[0];
                // The slot-0 icon gets a fixed 141×141 size, while the slot-1 icon uses its native
                // size.
                NotEnoughCurrencyImage.rectTransform.sizeDelta = new Vector2(141, 141);
                UpdateBtnState(ButtonState.NotEnough);
            }
            else
            {
                PriceUI(0, character.getPrice().ToString(), Color.white);
                UpdateBtnState(ButtonState.CanBuy);
            }
        }
        else if (character.getSoul() != 0)
        {
            if (TempCurrency[1] < character.getSoul())
            {
                PriceUI(1, character.getSoul().ToString(), Color.red);
                NotEnoughCurrencyImage.sprite = CurrencysIcon[1];
                NotEnoughCurrencyImage.SetNativeSize();
                UpdateBtnState(ButtonState.NotEnough);
            }
            else
            {
                PriceUI(1, character.getSoul().ToString(), Color.white);
                UpdateBtnState(ButtonState.CanBuy);
            }
        }
        else
        {
            Currency.gameObject.SetActive(false);
            UpdateBtnState(ButtonState.CanChoice);
        }
    }

    /// <summary>
    /// spriteKey selects the currency icon shown next to the amount.
    /// </summary>
    private void PriceUI(int spriteKey, string content, Color color)
    {        
        Currency.gameObject.SetActive(true);
        Currency.sprite = CurrencysIcon[spriteKey];
        Price.text = content;
        Price.color = color;
    }

    private void ResetInfoUI()
    {
        foreach (BuffGroupControl o in buffGroupControl)
        {
            o.ResetUI();
        }
    }

    /// <summary>
    /// The stored state decides what SelectOrBuyBtn does; NotEnough shares the buy sprite but opens
    /// a different message, and Disable only turns the button off.
    /// </summary>
    private void UpdateBtnState(ButtonState state)
    {
        buttonState = state;

        switch (buttonState)
        {
            case ButtonState.CanChoice:
                ChoiceBtn.enabled = true;
                ButtonDisplay.sprite = ButtonStyle[0];
                break;

            case ButtonState.CanBuy:
                ChoiceBtn.enabled = true;
                ButtonDisplay.sprite = ButtonStyle[1];
                break;

            case ButtonState.Select:
                ChoiceBtn.enabled = false;
                ButtonDisplay.sprite = ButtonStyle[2];
                break;

            case ButtonState.NotEnough:
                ChoiceBtn.enabled = true;
                ButtonDisplay.sprite = ButtonStyle[1];
                break;

            case ButtonState.Disable:
                ChoiceBtn.enabled = false;
                break;
        }
    }

    public void SelectOrBuyBtn()
    {
        // Presses in Select or Disable fall through and do nothing.
        switch (buttonState)
        { 
            case ButtonState.CanBuy:
                BuyUI.SetActive(true);
                CheckBuyMessages[0].SetActive(true);
                break;

            case ButtonState.CanChoice:
                UpdateBtnState(ButtonState.Select);
                // Persists the choice that Start and the game scenes read.
                UserData.PlayerType.Instance.NowChoiceModle = m_Index;
                SelectUI.SetActive(true);
                break;

            case ButtonState.NotEnough:
                BuyUI.SetActive(true);
                CheckBuyMessages[1].SetActive(true);
                break;
        }
    }

    public void OnBuyOrNotBtn(bool buy)
    {
        if (buy)
        {
            string tempID = Quatevia.Character.CharacterDataManager.Instance.getCharacterDataByIndex(m_Index).getName();

            // If BuyItem throws, the dialog is closed and the error logged, but the balance check
            // below still runs.
            try
            {
                Soomla.Store.StoreInventory.BuyItem(tempID);
            }
            catch(System.Exception e) {
                BuyUI.SetActive(false);
                CheckBuyMessages[0].SetActive(false);
                Utility.DebugUtils.Log(e.ToString());
            }

            StartCoroutine(CheckPurchased(m_Index, tempID));
        }
        else
        {
            BuyUI.SetActive(false);
            CheckBuyMessages[0].SetActive(false);
        }
    }

    IEnumerator CheckPurchased(int index, string tempID)
    {
        // A purchase not reflected in the balance after 0.3 s is not retried, and the dialog stays
        // open.
        yield return new WaitForSeconds(.3f);

        if (Soomla.Store.StoreInventory.GetItemBalance(tempID) != 0)
        {
            Service.LeaderboardManager.UnlockAchiByBoughtCharacter(index);

            BuyUI.SetActive(false);
            CheckBuyMessages[0].SetActive(false);
            BuyMessageUI.SetActive(true);
            
            // Refreshes the button and price now that the character is owned.
            UpdateInfoUI();

            int BoughtCount = UserData.UserDataHelper.Instance.GetIntUserDataByKey("BoughtCount");

            // A negative stored count is treated as zero before counting this purchase; from the
            // 12th purchase on, every purchase calls UnlockAchi again.
            if (BoughtCount < 0) { BoughtCount = 0; }
            BoughtCount++;

            if (BoughtCount >= 12)
            {
                Service.LeaderboardManager.UnlockAchi("ACHIEVEMENT_ID_PLACEHOLDER");    // achievement_button_ready
            }

            UserData.UserDataHelper.Instance.SetIntUserDataByKey("BoughtCount", BoughtCount);            
        }
    }

    public void MessageBtn()
    {
        BuyMessageUI.SetActive(false);
    }

    public void NotEnoughMessageUICloseBtn()
    {
        BuyUI.SetActive(false);
        CheckBuyMessages[1].SetActive(false);
    }

    public void GoToShopBtn()
    {
        BuyUI.SetActive(false);
        CheckBuyMessages[1].SetActive(false);
        ShopUI.SetActive(true);
        displayState = DisplayState.Shop;
    }

    public void BackToMenuBtn()
    {
        // From the idle view this leaves for the Menu scene; from the shop it only closes the shop
        // and re-reads the info, since balances may have changed.
        if (displayState == DisplayState.Idle)
        {
            Application.LoadLevel("Menu");
        }
        else
        {
            ShopUI.SetActive(false);
            UpdateInfoUI();
            displayState = DisplayState.Idle;
        }
    }

	public void OnSelectMessageUIClose()
	{
		SelectUI.SetActive(false);
	}

    public void OnPlayAudio(AudioClip clip)
    {
        if (Music.MusicManager.Instance != null)
        {
            Music.MusicManager.Instance.Play(clip);
        }
    }
}
