/*
 * Fills a hero purchase panel with the art, localized texts, price and looping Spine animation for
 * the hero chosen in the shop. It also sends the panel's buy and close clicks back to that shop.
 * The owning ShopControl is handed in through GetObject and kept in _Shop. Start then reads its
 * idRole and its shared sprite and skeleton arrays. Each role from 1 to 4 fills the same slots,
 * shifted by one hero: index role minus one in the per-hero arrays, and a block of three in the
 * skill sprites. Any other role leaves the panel as it was laid out in the scene.
 */
using Spine.Unity;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class BuyHero : MonoBehaviour
{
    /// <summary>
    /// Owning shop. GetObject sets it, and Start and both buttons read it, so it must be assigned
    /// before Start runs.
    /// </summary>
    ShopControl _Shop;
    public SkeletonAnimation animBuyHero;
    public Image bigImage, bigImageEffect;
    /// <summary>
    /// Skill icons, filled from consecutive entries of the shop's skillSprite array.
    /// </summary>
    public Image[] skillImage;
    public Text[] nameSkillText;
    /// <summary>
    /// Indexed by idRole minus one: role 1 uses element 0 and role 4 uses element 3.
    /// </summary>
    public Sprite[] bigSprite;
    public Text nameHeroDesText, desText;
    public Text[] titleText;
    public Text nameHeroText;
    public Image priceImage;
    public Sprite[] sprPrice;
    /// <summary>
    /// Shows the store's localized price string. It stays untouched when no store controller
    /// exists.
    /// </summary>
    public Text _priceHero;
    /// <summary>
    /// Runs once when the panel starts, so the hero shown is fixed by _Shop.idRole at that moment.
    /// Changing idRole later does not refresh the panel.
    /// </summary>
    void Start()
    {
        switch (_Shop.idRole)
        {
            case 1:
                // Role 1 reads skill sprites from index 0. Each later role shifts by three, so
                // role 3 with three icons reads indices 6, 7 and 8.
                for (int i = 0; i < skillImage.Length; i++)
                {
                    skillImage[i].sprite = _Shop.skillSprite[i];
                }
                // Indices 0 to 2 are written directly, so nameSkillText needs at least three
                // entries.
                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_3");
                desText.text = I2.Loc.LocalizationManager.GetTranslation("des_Tsunami");
                nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                nameHeroDesText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                titleText[0].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_nameTsunami");
                titleText[1].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_titleTsunami");
                priceImage.sprite = sprPrice[0];
                // Resizes the price image to the pixel size of the sprite just assigned.
                priceImage.SetNativeSize();
                // The price is read only once the purchasing controller exists. Before that, the
                // price text keeps whatever it already showed.
                if (PayManager.m_StoreController != null)
                {
                    // Role 1 is priced from hero2Package, and each following role uses the next
                    // package number, so role 4 reads hero5Package.
                    _priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", PayManager.m_StoreController.products.WithID(PayManager.hero2Package).metadata.localizedPriceString);
                }
                // The portrait and its effect layer share one sprite and are both resized to it.
                bigImage.sprite = bigSprite[0];
                bigImageEffect.sprite = bigSprite[0];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                // heroAsset uses the same role-minus-one index as the sprite arrays.
                animBuyHero.skeletonDataAsset = _Shop.heroAsset[0];
                // Initialize(true) rebuilds the skeleton and its animation state from the data
                // asset just assigned. Without it, the state would still belong to the previous
                // asset and SetAnimation would look up the name in the wrong data.
                animBuyHero.Initialize(true);
                // Loops on track 0. Role 1 uses a different animation name from roles 2 to 4.
                animBuyHero.state.SetAnimation(0, "xuanrendaiji", true);
                break;
            case 2:
                for (int i = 0; i < skillImage.Length; i++)
                {
                    // Role 2 starts at skill sprite index 3.
                    skillImage[i].sprite = _Shop.skillSprite[i + 3];
                }
                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_3");
                desText.text = I2.Loc.LocalizationManager.GetTranslation("des_Tornado");
                nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                nameHeroDesText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                titleText[0].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_nameTornado");
                titleText[1].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_titleTornado");
                priceImage.sprite = sprPrice[1];
                priceImage.SetNativeSize();
                if (PayManager.m_StoreController != null)
                {
                    _priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", PayManager.m_StoreController.products.WithID(PayManager.hero3Package).metadata.localizedPriceString);
                }
                bigImage.sprite = bigSprite[1];
                bigImageEffect.sprite = bigSprite[1];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = _Shop.heroAsset[1];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
            case 3:
                for (int i = 0; i < skillImage.Length; i++)
                {
                    skillImage[i].sprite = _Shop.skillSprite[i + 6];
                }
                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_3");
                desText.text = I2.Loc.LocalizationManager.GetTranslation("des_Cliff");
                nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                nameHeroDesText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                titleText[0].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_nameCliff");
                titleText[1].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_titleCliff");
                priceImage.sprite = sprPrice[2];
                priceImage.SetNativeSize();
                if (PayManager.m_StoreController != null)
                {
                    _priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", PayManager.m_StoreController.products.WithID(PayManager.hero4Package).metadata.localizedPriceString);
                }
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[2];
                bigImageEffect.sprite = bigSprite[2];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = _Shop.heroAsset[2];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
            case 4:
                for (int i = 0; i < skillImage.Length; i++)
                {
                    skillImage[i].sprite = _Shop.skillSprite[i + 9];
                }
                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_3");
                desText.text = I2.Loc.LocalizationManager.GetTranslation("des_Atlas");
                nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                nameHeroDesText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                titleText[0].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_nameAtlas");
                titleText[1].text = I2.Loc.LocalizationManager.GetTranslation("NewHero/key_titleAtlas");
                priceImage.sprite = sprPrice[3];
                priceImage.SetNativeSize();
                if (PayManager.m_StoreController != null)
                {
                    _priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", PayManager.m_StoreController.products.WithID(PayManager.hero5Package).metadata.localizedPriceString);
                }
                bigImage.sprite = bigSprite[3];
                bigImageEffect.sprite = bigSprite[3];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = _Shop.heroAsset[3];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
        }
    }
    /// <summary>
    /// Must be called before Start, for example right after the panel is created. The parameter
    /// shadows the field, hence the explicit this.
    /// </summary>
    public void GetObject(ShopControl _Shop)
    {
        this._Shop = _Shop;
    }

    /// <summary>
    /// The purchase itself is handled by the shop; the panel only forwards the click.
    /// </summary>
    public void ButtonBuyHero()
    {
        _Shop.ButtonBuyHero();
    }

    /// <summary>
    /// Closing is likewise left to the shop, which owns the panel.
    /// </summary>
    public void ButtonClose()
    {
        _Shop.ButtonClosePanelBuyHero();
    }
}
