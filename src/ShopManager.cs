/*
 * Builds the skin shop from every sprite in the PlayerSkins resources folder, one button each, and
 * handles taps that either equip an owned skin or buy it with saved coins. Ownership is recorded
 * as a PlayerPrefs key named after the sprite. The equipped skin lives in SkinManager, and the
 * ChosenImage marker is moved under the equipped skin's button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopManager : MonoBehaviour {
    public static ShopManager Instance;

    public Text coinText;
    public FadeScence fadeScence;

    public AudioClip Cash;

    public GameObject SkinButtonPrefab;//Prefab button skins

    public GameObject ContentPanel;

    public GameObject ChosenImage;//"chonh" Image
    public GameObject ButtonPlayer1;

    public Sprite NullImage;//skinned donot have, so can be add new text and image

    void Start()
    {
        coinText.text = "" + CoinManager.instance.getCOIN();

        Sprite[] arrPlayerSkins = Resources.LoadAll<Sprite>("PlayerSkins");

        int price = 100;

        foreach(Sprite sprite in arrPlayerSkins)
        {
            // A per-iteration copy: price keeps changing after this pass, so the click handler
            // needs its own value to charge the price shown on the button.
            int skinPrice = price;
            string skinTexturePlayer = sprite.name;

            GameObject skinButton = Instantiate(SkinButtonPrefab);
            skinButton.transform.SetParent(ContentPanel.transform);
            skinButton.transform.localScale = new Vector3(1, 1, 1);   
            skinButton.transform.GetChild(0).GetComponent<Text>().text = "" + skinPrice;
            skinButton.transform.GetChild(1).GetComponent<Image>().sprite = sprite;

            skinButton.GetComponent<Button>().onClick.AddListener(() => { changeSkinPlayer(skinTexturePlayer, skinPrice, ChosenImage, skinButton); });

            // Owned skins hide their price text and swap the button background for NullImage.
            if (PlayerPrefs.HasKey(skinTexturePlayer))
            {
                skinButton.transform.GetChild(0).GetComponent<Text>().gameObject.SetActive(false);
                skinButton.GetComponent<Image>().sprite = NullImage;
            }

            if(SkinManager.Instance.getCurrentSkin() == skinTexturePlayer)
            {
                ChosenImage.transform.SetParent(skinButton.transform,false);
            }else if(SkinManager.Instance.getCurrentSkin() == "Player1A")
            {
                ChosenImage.transform.SetParent(ButtonPlayer1.transform, false);
            }

            // Prices rise by 50 per sprite in load order: the first costs 100, the second 150, the
            // fifth 300.
            price += 50;
        }
    }
    public void Back()
    {
        fadeScence.gameObject.SetActive(true);
        fadeScence.FadeOutAndLoadGamePlay();
    }

    public void ChoseDefaultPlayer()
    {
        SkinManager.Instance.setCurrentSkin("Player1A");
        ChosenImage.transform.SetParent(ButtonPlayer1.transform, false);
    }
   

    void changeSkinPlayer(string skinName,int price, GameObject chosenImage, GameObject skinButton)
    {
        if (PlayerPrefs.HasKey(skinName))
        {
            chosenImage.transform.SetParent(skinButton.transform, false);

            SkinManager.Instance.setCurrentSkin(skinName);
        }
        else
        {
            // A purchase needs at least the price. Example: 200 coins buying a 150 skin leaves 50,
            // while 120 coins leave the tap with no effect.
            if (CoinManager.instance.getCOIN() >= price)
            {
                SkinManager.Instance.PlayCash(Cash);

                SkinManager.Instance.setCurrentSkin(skinName);

                PlayerPrefs.SetInt(skinName, 1);

                CoinManager.instance.setCOIN(CoinManager.instance.getCOIN() - price);

                coinText.text = "" + CoinManager.instance.getCOIN();

                chosenImage.transform.SetParent(skinButton.transform, false);

                skinButton.transform.GetChild(0).GetComponent<Text>().gameObject.SetActive(false);

                skinButton.GetComponent<Image>().sprite = NullImage;
            }
        }
    }
}
