/*
 * Runs the upgrade store panel: it hides one-time bonus goods already used, mirrors the first two
 * store currencies into text every frame, and swaps between two store tabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeControlUI : MonoBehaviour {

public Text Coins;
public Text SoulStones;
	public GameObject[] StoreUIs;
	public Image[] StoreBtnsImage;
    public GameObject[] BonusGoods;

    // Use this for initialization
	void Start () {
        InitGoodsUI();
	}

    private void InitGoodsUI()
    {
        for (int i = 0; i < BonusGoods.Length; i++)
        {
            // A used item is stored as the PlayerPrefs string "BonusGoods" plus its index, set to
            // "T"; any other value leaves the item visible.
            if (PlayerPrefs.GetString("BonusGoods" + i.ToString() ) == "T")
            {
                BonusGoods[i].SetActive(false);
            }
        }
    }

    public void OnceUseGoodsDisable(int index)
    {
        BonusGoods[index].SetActive(false);
        PlayerPrefs.SetString("BonusGoods" + index.ToString(), "T");
    }

	// Update is called once per frame
	void Update () {


		Coins.text = Soomla.Store.StoreInventory.GetItemBalance (Soomla.Store.StoreInfo.Currencies [0].ItemId).ToString();
		SoulStones.text = Soomla.Store.StoreInventory.GetItemBalance (Soomla.Store.StoreInfo.Currencies [1].ItemId).ToString();


	
	}


	public void OnSwitchStore(bool shop){

		// True shows tab 1 and whitens button images 1 and 3 while graying 0 and 2; false reverses
		// this, so StoreUIs needs two entries and StoreBtnsImage four.
		if (shop) {
			StoreUIs[0].SetActive(false);
			StoreBtnsImage[0].color = Color.gray;
			StoreBtnsImage[2].color = Color.gray;

			StoreUIs[1].SetActive(true);
			StoreBtnsImage[1].color = Color.white;
			StoreBtnsImage[3].color = Color.white;
		}else{
			StoreUIs[0].SetActive(true);
			StoreBtnsImage[0].color = Color.white;
			StoreBtnsImage[2].color = Color.white;

			StoreUIs[1].SetActive(false);
			StoreBtnsImage[1].color = Color.gray;
			StoreBtnsImage[3].color = Color.gray;
		}


	}

}
