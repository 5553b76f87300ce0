/*
 * Runs the in-game shop screen. It merges weapon, stat and clothing entries into one list, and
 * lets tab and item buttons pick a current item. For that item it fills the price label, buy
 * button, preview model and stats panel. Selection goes through OnItemShop, which sets
 * currentItem; Buy then acts on that item by its id, changes the player through PlayerManager,
 * charges or grants money with TakeMoney, and saves. Ownership of clothes, the tank and the
 * ad-free state lives in PlayerPrefs keys that both selection and purchase read and write, while
 * money changes reach PlayerManager at once and a coroutine counts the shop's own display toward
 * the new total.
 */
namespace MyTPS
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Analytics;
    using UnityEngine.UI;
    using Shop;

    public class GunShop : MonoBehaviour
    {
        public GameObject gunShop;
        public GameObject minimap;
        public GameObject canvasUI;
        public Animator mesShop;

        public Text itemName;
        public Text money;
        public GameObject panelItem;
        /// <summary>
        /// Found in Awake as the first ScrollRect under panelItem; OnPanelItems re-points its
        /// content to whichever tab page it shows.
        /// </summary>
        ScrollRect scrollItem;
        /// <summary>
        /// One entry per child of the scroll view's first child, in hierarchy order, so a tab id is
        /// simply a child index.
        /// </summary>
        List<GameObject> itemContents;
        public GameObject buttonBuy;
        Button buyInteractive;
        Text gameMoneyText;

        /// <summary>
        /// Preview models indexed by item id: for non-clothing items, model m is shown only when
        /// the item id equals m, and the last entry is the clothing preview whose material gets
        /// swapped.
        /// </summary>
        public List<GameObject> models;

        public GameObject panelInfo;//Инфа
        GameObject info;
        Text infoText;
        GameObject sliders;
        public Slider damageSlider;
        public Image damageColor;
        public Slider rateOfFireSlider;
        public Image rofColor;

        /// <summary>
        /// Bar colours for the damage and fire-rate sliders: low for values up to 0.2, middle up to
        /// 0.7, high above that.
        /// </summary>
        public Color low;
        public Color middle;
        public Color high;

        public GameObject ammoPanel;
        public GameObject lightImage;
        public GameObject middleImage;
        public GameObject heavyImage;

        public GameObject donateShop;

        public Text itemsAmmo;
        public Text currentAmmo;
        /// <summary>
        /// Filled by PlayerManager.HaveWeapon inside SwitchAmmoPanel and shown as the player's
        /// current ammo.
        /// </summary>
        int ammoValue;

        /// <summary>
        /// Real-money purchase buttons, one per item id from 17 to 22; OffBtns hides all of them
        /// and OnItemShop then shows only the one matching the selected item.
        /// </summary>
        [Space(5)]
        [Header("Buttons")]
        public GameObject btn2K;
        public GameObject btn5K;
        public GameObject btn10K;
        public GameObject btn100K;
        public GameObject btnNoAD;
        public GameObject btnAll;

        /// <summary>
        /// Shown by Init only while the NOAD preference is 0, and hidden by every Buy or UnlockAll
        /// path that stores 1 there.
        /// </summary>
        public GameObject noADItem;

        /// <summary>
        /// Targets for GameManager.CurrentIcon in Init: the _g pair is used when an AdsManager
        /// exists and its market is not AppStore, the _a pair in every other case.
        /// </summary>
        public GameObject firstTip_g;//android google play
        public GameObject firstItem_g;

        public GameObject firstTip_a;
        public GameObject firstItem_a;

        [Space(5)]
        [Header("Shop Items")]
        public List<WeaponShopSrpt> weapons;
        public List<StatsShopSrpt> stats;
        public List<ClothShopSrpt> clothes;
        /// <summary>
        /// Weapons first, then stats, then clothes; OnItemShop searches it by id rather than by
        /// position.
        /// </summary>
        List<ItemShopSrpt> allItems;
        /// <summary>
        /// Item last selected in OnItemShop; Init sets it to null, and Buy and CheckMoney read it.
        /// </summary>
        ItemShopSrpt currentItem;

        //Для вывода цифр анимированно для UI
        [HideInInspector]
        public int uiMoney;
        /// <summary>
        /// True while TakeMoneyIE runs, so TakeMoney starts at most one counting coroutine; the
        /// public uiMoney above is the value that coroutine displays and moves toward
        /// PlayerManager.inst.money.
        /// </summary>
        bool cash;

        /// <summary>
        /// Caches UI parts once. panelInfo must have the info text as child 0 and the slider group
        /// as child 1, and buttonBuy must carry a Button plus a child Text used as the price label,
        /// or these lookups fail before any selection works.
        /// </summary>
        private void Awake()
        {
            allItems = new List<ItemShopSrpt>();

            itemContents = new List<GameObject>();
            scrollItem = panelItem.GetComponentInChildren<ScrollRect>();

            // Each child of the scroll view's first child becomes a tab page, so a page added in
            // the hierarchy becomes the next tab id.
            for (int i = 0; i < scrollItem.transform.GetChild(0).childCount; i++)
            {
                itemContents.Add(scrollItem.transform.GetChild(0).GetChild(i).gameObject);
            }

            buyInteractive = buttonBuy.GetComponent<Button>();
            gameMoneyText = buttonBuy.GetComponentInChildren<Text>();

            info = panelInfo.transform.GetChild(0).gameObject;
            infoText = info.GetComponent<Text>();
            sliders = panelInfo.transform.GetChild(1).gameObject;

            // Order matters only if two entries share an id, because OnItemShop then handles each
            // match in turn.
            for (int i = 0; i < weapons.Count; i++)
            {
                allItems.Add(weapons[i]);
            }
            for (int i = 0; i < stats.Count; i++)
            {
                allItems.Add(stats[i]);
            }
            for (int i = 0; i < clothes.Count; i++)
            {
                allItems.Add(clothes[i]);
            }
        }

        /// <summary>
        /// Resets the shop each time it is opened or closed: clears the selection, syncs both money
        /// readouts with the player's money, hides the item panels and preview models, then selects
        /// a starting tab and item. Setting uiMoney here makes the counting coroutine start from
        /// the real total instead of an old display value.
        /// </summary>
        public void Init()
        {
            currentItem = null;
            money.text = PlayerManager.inst.money.ToString();
            uiMoney = PlayerManager.inst.money;
            itemName.text = string.Empty;
            panelItem.SetActive(false);
            buttonBuy.SetActive(false);
            panelInfo.SetActive(false);

            OffBtns();

            // NOAD defaults to 0, so the ad-removal item stays on offer until some purchase stores
            // 1.
            if (PlayerPrefs.GetInt("NOAD", 0) == 0)
                noADItem.SetActive(true);
            else
                noADItem.SetActive(false);

            for (int i = 0; i < models.Count; i++)
            {
                models[i].SetActive(false);
            }

            //Стартовое отображение в магазине
            if (AdsManager.Instance && AdsManager.Instance.market != Market.AppStore)
            {
                // Reached only when an AdsManager exists and its market is not AppStore: opens tab
                // 5 and selects item 22, whose stats branch shows btnAll when that entry is marked
                // real.
                OnPanelItems(5);
                OnItemShop(22);

                GameManager.instance.CurrentIcon(true, firstTip_g.transform);
                GameManager.instance.CurrentIcon(false, firstItem_g.transform);
            }
            else
            {
                // Also taken when no AdsManager exists; the donation page is hidden, and the first
                // tab and item 0 are selected instead.
                donateShop.SetActive(false);//для APPSTORE

                OnPanelItems(0);
                OnItemShop(0);

                GameManager.instance.CurrentIcon(true, firstTip_a.transform);
                GameManager.instance.CurrentIcon(false, firstItem_a.transform);
            }
        }

        //Магазин
        #region
        public void OnPanelItemsClick(int id)//Кнопки вверху магазина (оружие, одежда, предметы, улучшения, пожертвования)
        {
            // Click handler for the top tab buttons: it plays the click and defers to
            // OnPanelItems, which Init calls directly so that no sound plays on reset.
            AudioManager.inst.Click();
            OnPanelItems(id);
        }
        /// <summary>
        /// Shows the item panel and activates only the page whose index equals id, pointing the
        /// ScrollRect at it. An id outside 0 to itemContents.Count - 1 deactivates every page and
        /// leaves the ScrollRect content unchanged.
        /// </summary>
        private void OnPanelItems(int id)
        {
            panelItem.SetActive(true);

            for (int i = 0; i < itemContents.Count; i++)
            {
                if (id == i)
                {
                    scrollItem.content = itemContents[id].GetComponent<RectTransform>();
                    itemContents[i].SetActive(true);
                }
                else
                {
                    itemContents[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Click handler for item buttons, split the same way as OnPanelItemsClick so Init and Wait
        /// can select an item without the click sound.
        /// </summary>
        public void OnItemShopClick(int id)//Кнопки тывать предметы (пистолеты, аптечки и т.д)
        {
            AudioManager.inst.Click();
            OnItemShop(id);
        }
        /// <summary>
        /// Selects the item with the given id and builds its view. The buy button and info panel
        /// are switched on first, and the real-money buttons and ammo panel off; each item branch
        /// then adjusts them. If no item matches, currentItem, the name and the price label keep
        /// their previous values while the panels stay as set here.
        /// </summary>
        private void OnItemShop(int id)
        {
            OffBtns();
            buttonBuy.SetActive(true);
            panelInfo.SetActive(true);
            ammoPanel.SetActive(false);

            // Linear search by id. With duplicate ids, every match is processed in order until a
            // clothing match returns, so the last match handled ends up in currentItem.
            for (int i = 0; i < allItems.Count; i++)
            {
                if (allItems[i].id == id)
                {
                    currentItem = allItems[i];
                    itemName.text = allItems[i].name;

                    ClothShopSrpt cloth = allItems[i] as ClothShopSrpt;

                    if (cloth != null)
                    {
                        // Clothing has no stats to show, so the info panel is hidden again, and
                        // only the last preview model stays active, wearing the item's material.
                        panelInfo.SetActive(false);

                        for (int c = 0; c < models.Count - 1; c++)
                        {
                            models[c].SetActive(false);
                        }

                        models[models.Count - 1].SetActive(true);

                        // Assigning sharedMaterial points the preview renderer at the item's
                        // material asset, the same way Buy dresses the player's own renderer.
                        models[models.Count - 1].GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = cloth.cloth;

                        // Id 24 is labelled as ready to wear with no price check. Ids 25 to 27
                        // check their own ownership flag, Cloth1 to Cloth3, and otherwise show the
                        // price and enable the button only when money covers it. Any other
                        // clothing id leaves the label and button from the previous selection.
                        switch (cloth.id)
                        {
                            case 24:
                                gameMoneyText.text = "Get changed";
                                buyInteractive.interactable = true;
                                break;
                            case 25:
                                if (PlayerPrefs.GetInt("Cloth1", 0) == 1)
                                {
                                    gameMoneyText.text = "Get changed";
                                    buyInteractive.interactable = true;
                                }
                                else
                                {
                                    gameMoneyText.text = cloth.cost.ToString();

                                    // Example: with a cost of 500, money 499 disables the button
                                    // and money 500 enables it, since the test is cost <= money.
                                    if (currentItem.cost <= PlayerManager.inst.money)
                                        buyInteractive.interactable = true;
                                    else
                                        buyInteractive.interactable = false;
                                }
                                break;
                            case 26:
                                if (PlayerPrefs.GetInt("Cloth2", 0) == 1)
                                {
                                    gameMoneyText.text = "Get changed";
                                    buyInteractive.interactable = true;
                                }
                                else
                                {
                                    gameMoneyText.text = cloth.cost.ToString();

                                    if (currentItem.cost <= PlayerManager.inst.money)
                                        buyInteractive.interactable = true;
                                    else
                                        buyInteractive.interactable = false;
                                }
                                break;
                            case 27:
                                if (PlayerPrefs.GetInt("Cloth3", 0) == 1)
                                {
                                    gameMoneyText.text = "Get changed";
                                    buyInteractive.interactable = true;
                                }
                                else
                                {
                                    gameMoneyText.text = cloth.cost.ToString();

                                    if (currentItem.cost <= PlayerManager.inst.money)
                                        buyInteractive.interactable = true;
                                    else
                                        buyInteractive.interactable = false;
                                }
                                break;
                        }

                        return;
                    }

                    // Non-clothing items show the model whose list index equals their id; an id of
                    // models.Count or more hides every model.
                    for (int m = 0; m < models.Count; m++)
                    {
                        if (allItems[i].id == m)
                            models[m].SetActive(true);
                        else
                            models[m].SetActive(false);
                    }

                    WeaponShopSrpt weapon = allItems[i] as WeaponShopSrpt;

                    if (weapon != null)
                    {
                        // Maps the shop id to an ammo icon tier and to the weapon index
                        // PlayerManager uses: ids 0 to 3 use tier 0, 4 to 8 tier 1, and 9 to 12
                        // tier 2. The weapon index can differ from the shop id; shop id 4, for
                        // example, is checked as weapon 6. Buy uses the same pairs, so both
                        // switches have to change together. An id outside 0 to 12 skips
                        // SwitchAmmoPanel and leaves the price label unchanged.
                        switch (weapon.id)
                        {
                            case 0:
                                ImageAmmo(0);
                                SwitchAmmoPanel(weapon, 1);
                                break;
                            case 1:
                                ImageAmmo(0);
                                SwitchAmmoPanel(weapon, 2);
                                break;
                            case 2:
                                ImageAmmo(0);
                                SwitchAmmoPanel(weapon, 3);
                                break;
                            case 3:
                                ImageAmmo(0);
                                SwitchAmmoPanel(weapon, 4);
                                break;
                            case 4:
                                ImageAmmo(1);
                                SwitchAmmoPanel(weapon, 6);
                                break;
                            case 5:
                                ImageAmmo(1);
                                SwitchAmmoPanel(weapon, 5);
                                break;
                            case 6:
                                ImageAmmo(1);
                                SwitchAmmoPanel(weapon, 11);
                                break;
                            case 7:
                                ImageAmmo(1);
                                SwitchAmmoPanel(weapon, 10);
                                break;
                            case 8:
                                ImageAmmo(1);
                                SwitchAmmoPanel(weapon, 15);
                                break;
                            case 9:
                                ImageAmmo(2);
                                SwitchAmmoPanel(weapon, 17);
                                break;
                            case 10:
                                ImageAmmo(2);
                                SwitchAmmoPanel(weapon, 19);
                                break;
                            case 11:
                                ImageAmmo(2);
                                SwitchAmmoPanel(weapon, 20);
                                break;
                            case 12:
                                ImageAmmo(2);
                                SwitchAmmoPanel(weapon, 18);
                                break;
                        }

                        info.SetActive(false);//Характеристики
                        sliders.SetActive(true);

                        // Slider.value is clamped to the slider's min and max, and the clamped
                        // value picks the colour. For example, 0.5 lies between 0.2 and 0.7 and
                        // gets the middle colour, while exactly 0.2 still counts as low.
                        damageSlider.value = weapon.damage;

                        if (damageSlider.value <= 0.2f)
                            damageColor.color = low;
                        else if (damageSlider.value <= 0.7f)
                            damageColor.color = middle;
                        else
                            damageColor.color = high;

                        rateOfFireSlider.value = weapon.rof;

                        if (rateOfFireSlider.value <= 0.2f)
                            rofColor.color = low;
                        else if (rateOfFireSlider.value <= 0.7f)
                            rofColor.color = middle;
                        else
                            rofColor.color = high;

                        // ammoPanel is on only when SwitchAmmoPanel found the weapon already held.
                        // In that case the ammo price gates the button; otherwise the weapon price
                        // does.
                        if (ammoPanel.activeSelf == false)
                        {
                            if (currentItem.cost <= PlayerManager.inst.money)
                                buyInteractive.interactable = true;
                            else
                                buyInteractive.interactable = false;
                        }
                        else
                        {
                            if (weapon.costAmmo <= PlayerManager.inst.money)
                                buyInteractive.interactable = true;
                            else
                                buyInteractive.interactable = false;
                        }
                    }

                    // Also reached for weapons, but the as cast yields null for them, so this
                    // block runs only for stats entries.
                    StatsShopSrpt stats = allItems[i] as StatsShopSrpt;

                    if (stats != null)
                    {
                        // Entries with real false cost game money. Real entries hide the buy
                        // button and show the matching real-money button instead; ids outside 17
                        // to 22 show none.
                        if (stats.real == false)
                        {
                            gameMoneyText.text = stats.cost.ToString();

                            if (currentItem.cost <= PlayerManager.inst.money)
                                buyInteractive.interactable = true;
                            else
                                buyInteractive.interactable = false;
                        }
                        else
                        {
                            buttonBuy.SetActive(false);

                            switch (stats.id)
                            {
                                case 17:
                                    btn2K.SetActive(true);
                                    break;
                                case 18:
                                    btn5K.SetActive(true);
                                    break;
                                case 19:
                                    btn10K.SetActive(true);
                                    break;
                                case 20:
                                    btn100K.SetActive(true);
                                    break;
                                case 21:
                                    btnNoAD.SetActive(true);
                                    break;
                                case 22:
                                    btnAll.SetActive(true);
                                    break;
                            }
                        }

                        // Stats entries swap the sliders for their text description.
                        info.SetActive(true);//Инфо
                        infoText.text = stats.description;
                        sliders.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows exactly one ammo icon for tiers 0, 1 and 2; any other id leaves the icons as they
        /// were.
        /// </summary>
        public void ImageAmmo(int id)
        {
            switch (id)
            {
                case 0:
                    lightImage.SetActive(true);
                    middleImage.SetActive(false);
                    heavyImage.SetActive(false);
                    break;
                case 1:
                    lightImage.SetActive(false);
                    middleImage.SetActive(true);
                    heavyImage.SetActive(false);
                    break;
                case 2:
                    lightImage.SetActive(false);
                    middleImage.SetActive(false);
                    heavyImage.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Decides whether the selected weapon is sold as the weapon or as ammo; id is
        /// PlayerManager's weapon index, not the shop id. When HaveWeapon reports the weapon held,
        /// the ammo panel appears with the ammo price, the ammo amount per purchase and the current
        /// ammo. Otherwise only the weapon price is written, and the ammo panel keeps its state,
        /// which OnItemShop sets to hidden before calling.
        /// </summary>
        public void SwitchAmmoPanel(WeaponShopSrpt ws, int id)
        {
            if (PlayerManager.inst.HaveWeapon(id, out ammoValue)) //Тут ищется необходимое оружие на сцене
            {
                ammoPanel.SetActive(true);
                gameMoneyText.text = ws.costAmmo.ToString();
                itemsAmmo.text = ws.amountAmmo.ToString();
                currentAmmo.text = ammoValue.ToString();
            }
            else
            {
                gameMoneyText.text = ws.cost.ToString();
            }
        }

        /// <summary>
        /// Re-gates the buy button after a purchase changes money. For a weapon it compares the
        /// ammo price, matching the ammo label SwitchAmmoPanel shows once the weapon is held; any
        /// other item compares its own cost. currentItem must be set before this runs.
        /// </summary>
        void CheckMoney()
        {
            WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;

            if (weapon)
            {
                if (weapon.costAmmo <= PlayerManager.inst.money)
                    buyInteractive.interactable = true;
                else
                    buyInteractive.interactable = false;
            }
            else
            {
                if (currentItem.cost <= PlayerManager.inst.money)
                    buyInteractive.interactable = true;
                else
                    buyInteractive.interactable = false;
            }
        }

        //Покупка
        public void Buy()
        {
            // Acts on currentItem by its id, so an item must have been chosen through OnItemShop
            // since Init cleared it. Prices are not compared here; the buy button's interactable
            // state, set by OnItemShop and CheckMoney, is what limits purchases to affordable
            // ones. Cases that break reach the shared Purchase Complete message and
            // PlayerManager.Save; cases that return, such as maxed items and clothing swaps, skip
            // both.
            AudioManager.inst.Click();

            switch (currentItem.id)
            {
                //Оружие (патроны)
                case 0:
                    // The weapon is granted first in both branches. ammoPanel.activeSelf still
                    // reflects the selection made before this purchase, so it decides whether the
                    // ammo price or the weapon price is charged, and SwitchAmmoPanel then
                    // refreshes the labels from the player's new state.
                    PlayerManager.inst.TakeWeapon(1, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        // Every weapon case logs a custom analytics event, with an _ammo suffix on
                        // the ammo branch.
                        Analytics.CustomEvent("pistol_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 1);
                    }
                    else
                    {
                        Analytics.CustomEvent("pistol");
                        TakeMoney(-(int)currentItem.cost);
                        // The icon is set only in the weapon-price branch, because the ammo branch
                        // already had its icon shown when the item was selected.
                        ImageAmmo(0);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 1);
                    }

                    CheckMoney();
                    break;
                case 1:
                    PlayerManager.inst.TakeWeapon(2, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("revolver_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 2);
                    }
                    else
                    {
                        Analytics.CustomEvent("revolver");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(0);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 2);
                    }

                    CheckMoney();
                    break;
                case 2:
                    PlayerManager.inst.TakeWeapon(3, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("uzi_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 3);
                    }
                    else
                    {
                        Analytics.CustomEvent("uzi");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(0);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 3);
                    }

                    CheckMoney();
                    break;
                case 3:
                    PlayerManager.inst.TakeWeapon(4, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("scorp_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 4);
                    }
                    else
                    {
                        Analytics.CustomEvent("scorp");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(0);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 4);
                    }

                    CheckMoney();
                    break;
                case 4:
                    PlayerManager.inst.TakeWeapon(6, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("apc9_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 6);
                    }
                    else
                    {
                        Analytics.CustomEvent("apc9");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 6);
                    }

                    CheckMoney();
                    break;
                case 5:
                    PlayerManager.inst.TakeWeapon(5, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("shotgun_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 5);
                    }
                    else
                    {
                        Analytics.CustomEvent("shotgun");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 5);
                    }

                    CheckMoney();
                    break;
                case 6:
                    PlayerManager.inst.TakeWeapon(11, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("ak47_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 11);
                    }
                    else
                    {
                        Analytics.CustomEvent("ak47");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 11);
                    }

                    CheckMoney();
                    break;
                case 7:
                    PlayerManager.inst.TakeWeapon(10, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("m16_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 10);
                    }
                    else
                    {
                        Analytics.CustomEvent("m16");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 10);
                    }

                    CheckMoney();
                    break;
                case 8:
                    PlayerManager.inst.TakeWeapon(15, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("sniper_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 15);
                    }
                    else
                    {
                        Analytics.CustomEvent("sniper");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 15);
                    }

                    CheckMoney();
                    break;
                case 9:
                    PlayerManager.inst.TakeWeapon(17, 1, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("granede_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 17);
                    }
                    else
                    {
                        Analytics.CustomEvent("granede");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 17);
                    }

                    CheckMoney();
                    break;
                case 10:
                    // Cases 10 and 11 pass 300 and false to TakeWeapon, and case 12 passes 3,
                    // where the other weapon cases pass 1 and true; UnlockAll likewise passes
                    // false only for weapon indices 19 and 20.
                    PlayerManager.inst.TakeWeapon(19, 300, false);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("flame_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 19);
                    }
                    else
                    {
                        Analytics.CustomEvent("flame");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 19);
                    }

                    CheckMoney();
                    break;
                case 11:
                    PlayerManager.inst.TakeWeapon(20, 300, false);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("minigun_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 20);
                    }
                    else
                    {
                        Analytics.CustomEvent("minigun");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 20);
                    }

                    CheckMoney();
                    break;
                case 12:
                    PlayerManager.inst.TakeWeapon(18, 3, true);

                    if (ammoPanel.activeSelf)
                    {
                        Analytics.CustomEvent("rpg_ammo");
                        WeaponShopSrpt weapon = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)weapon.costAmmo);
                        SwitchAmmoPanel(weapon, 18);
                    }
                    else
                    {
                        Analytics.CustomEvent("rpg");
                        TakeMoney(-(int)currentItem.cost);
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 18);
                    }

                    CheckMoney();
                    break;

                //Медикаменты
                case 13:
                    // A full health bar returns with Maximized, so no money is taken and nothing
                    // is saved; otherwise TakeHeal(999) is applied for the item's cost.
                    if (PlayerManager.inst.player.curHealth == PlayerManager.inst.player.maxHealth)//Уже макс хп
                    {
                        MessageShop(2);
                        return;
                    }

                    Analytics.CustomEvent("heal");

                    PlayerManager.inst.player.TakeHeal((int)999);
                    TakeMoney(-(int)currentItem.cost);
                    CheckMoney();
                    break;
                case 14:
                    if (PlayerManager.inst.player.curArmor == PlayerManager.inst.player.maxArmor)//Уже макс броня
                    {
                        MessageShop(2);
                        return;
                    }

                    Analytics.CustomEvent("armor");

                    PlayerManager.inst.player.TakeArmor(999);
                    TakeMoney(-(int)currentItem.cost);
                    CheckMoney();
                    break;

                //Улучшения
                case 15:
                    // Each purchase adds 10 to maxHealth. At 200 or above, the value is set to
                    // exactly 200 and the purchase is refused. Example: 190 becomes 200 on one
                    // purchase, and the next press is refused.
                    if (PlayerManager.inst.player.maxHealth >= 200f)//Что-то типа максимума здоровья
                    {
                        PlayerManager.inst.player.maxHealth = 200;
                        MessageShop(2);
                        return;
                    }

                    Analytics.CustomEvent("health_up");

                    PlayerManager.inst.player.maxHealth += 10;
                    TakeMoney(-(int)currentItem.cost);
                    CheckMoney();
                    break;
                case 16:
                    // Same cap pattern for the sprint slider's maxValue: each purchase adds 0.1
                    // until it reaches 2.0, after which the value is pinned at 2.0 and further
                    // purchases are refused.
                    if (PlayerManager.inst.sprintUI.sliderSp.maxValue >= 2.0f)//Не более 2ух 
                    {
                        PlayerManager.inst.sprintUI.sliderSp.maxValue = 2.0f;
                        MessageShop(2);
                        return;
                    }

                    Analytics.CustomEvent("stamina_up");

                    PlayerManager.inst.sprintUI.sliderSp.maxValue += .1f;
                    TakeMoney(-(int)currentItem.cost);
                    CheckMoney();
                    break;
                //Донаты
                case 17:
                    // Ids 17 to 20 add 2000, 5000, 10000 and 100000 to the money, and also store
                    // the ad-free flag if it is not set yet.
                    TakeMoney((int)2000);

                    if (PlayerPrefs.GetInt("NOAD") == 0)
                    {
                        PlayerPrefs.SetInt("NOAD", 1);
                        PlayerManager.inst.noAD = true;
                        noADItem.SetActive(false);
                    }
                    break;
                case 18:
                    TakeMoney((int)5000);

                    if (PlayerPrefs.GetInt("NOAD") == 0)
                    {
                        PlayerPrefs.SetInt("NOAD", 1);
                        PlayerManager.inst.noAD = true;
                        noADItem.SetActive(false);
                    }
                    break;
                case 19:
                    TakeMoney((int)10000);

                    if (PlayerPrefs.GetInt("NOAD") == 0)
                    {
                        PlayerPrefs.SetInt("NOAD", 1);
                        PlayerManager.inst.noAD = true;
                        noADItem.SetActive(false);
                    }
                    break;
                case 20:
                    TakeMoney((int)100000);

                    if (PlayerPrefs.GetInt("NOAD") == 0)
                    {
                        PlayerPrefs.SetInt("NOAD", 1);
                        PlayerManager.inst.noAD = true;
                        noADItem.SetActive(false);
                    }
                    break;
                case 21:
                    // Ad removal on its own is refused once NOAD is non-zero. After it is stored,
                    // Wait selects item 20 at the end of the frame, replacing the current
                    // selection.
                    if (PlayerPrefs.GetInt("NOAD") != 0)
                    {
                        MessageShop(2);
                        return;
                    }

                    PlayerPrefs.SetInt("NOAD", 1);
                    PlayerManager.inst.noAD = true;
                    noADItem.SetActive(false);

                    StartCoroutine(Wait());
                    break;
                case 22:
                    // With shop true, UnlockAll adds its money through TakeMoney, and the Save
                    // after the switch stores the result.
                    UnlockAll(true);
                    break;

                //Другие предметы
                case 23:
                    // The tank is a one-time purchase tracked by the Tank preference. The minimap
                    // is switched on only for the ScreenForMap call and then off again, because
                    // OnOffGunShop keeps it hidden while the shop is open.
                    if (PlayerPrefs.GetInt("Tank", 0) == 1)
                    {
                        MessageShop(2);
                        return;
                    }

                    TakeMoney(-(int)currentItem.cost);
                    PlayerPrefs.SetInt("Tank", 1);
                    PlayerManager.inst.TakeTank();
                    minimap.SetActive(true);//Для отображения танка
                    FindObjectOfType<GameMenu>().ScreenForMap();
                    minimap.SetActive(false);
                    CheckMoney();
                    break;

                //Одежда
                case 24:
                    // Cloth holds the outfit being worn (0 for id 24, 1 to 3 for ids 25 to 27),
                    // and Cloth1 to Cloth3 record ownership. Id 24 is never charged: if it is
                    // already worn the result is Already wearing, otherwise it becomes the worn
                    // outfit. Swaps return early, so they show Changed and skip the final Save,
                    // though the preference is already written.
                    if (PlayerPrefs.GetInt("Cloth", 0) == 0)
                    {
                        MessageShop(4);
                        return;
                    }

                    MessageShop(3);
                    PlayerPrefs.SetInt("Cloth", 0);
                    PlayerManager.inst.smr.sharedMaterial = (currentItem as ClothShopSrpt).cloth;
                    return;
                case 25:
                    if (PlayerPrefs.GetInt("Cloth1", 0) == 1)
                    {
                        if (PlayerPrefs.GetInt("Cloth", 0) == 1)
                        {
                            MessageShop(4);
                            return;
                        }

                        MessageShop(3);
                        PlayerPrefs.SetInt("Cloth", 1);
                        ClothShopSrpt model = currentItem as ClothShopSrpt;
                        PlayerManager.inst.smr.sharedMaterial = model.cloth;
                        return;
                    }
                    else
                    {
                        // The first purchase of an outfit charges its cost, marks it owned and
                        // worn, dresses the player and relabels the button; the break then runs
                        // the shared message and save.
                        TakeMoney(-(int)currentItem.cost);
                        Analytics.CustomEvent("clothes_1");
                        PlayerPrefs.SetInt("Cloth1", 1);
                        PlayerPrefs.SetInt("Cloth", 1);
                        ClothShopSrpt model = currentItem as ClothShopSrpt;
                        PlayerManager.inst.smr.sharedMaterial = model.cloth;
                        gameMoneyText.text = "Get changed";
                    }
                    break;
                case 26:
                    if (PlayerPrefs.GetInt("Cloth2", 0) == 1)
                    {
                        if (PlayerPrefs.GetInt("Cloth", 0) == 2)
                        {
                            MessageShop(4);
                            return;
                        }

                        MessageShop(3);
                        PlayerPrefs.SetInt("Cloth", 2);
                        ClothShopSrpt model = currentItem as ClothShopSrpt;
                        PlayerManager.inst.smr.sharedMaterial = model.cloth;
                        return;
                    }
                    else
                    {
                        TakeMoney(-(int)currentItem.cost);
                        Analytics.CustomEvent("clothes_2");
                        PlayerPrefs.SetInt("Cloth2", 1);
                        PlayerPrefs.SetInt("Cloth", 2);
                        ClothShopSrpt model = currentItem as ClothShopSrpt;
                        PlayerManager.inst.smr.sharedMaterial = model.cloth;
                        gameMoneyText.text = "Get changed";
                    }
                    break;
                case 27:
                    if (PlayerPrefs.GetInt("Cloth3", 0) == 1)
                    {
                        if (PlayerPrefs.GetInt("Cloth", 0) == 3)
                        {
                            MessageShop(4);
                            return;
                        }

                        MessageShop(3);
                        PlayerPrefs.SetInt("Cloth", 3);
                        ClothShopSrpt model = currentItem as ClothShopSrpt;
                        PlayerManager.inst.smr.sharedMaterial = model.cloth;
                        return;
                    }
                    else
                    {
                        TakeMoney(-(int)currentItem.cost);
                        Analytics.CustomEvent("clothes_3");
                        PlayerPrefs.SetInt("Cloth3", 1);
                        PlayerPrefs.SetInt("Cloth", 3);
                        ClothShopSrpt model = currentItem as ClothShopSrpt;
                        PlayerManager.inst.smr.sharedMaterial = model.cloth;
                        gameMoneyText.text = "Get changed";
                    }
                    break;
            }

            MessageShop(0);
            PlayerManager.inst.Save(true);
        }

        /// <summary>
        /// Grants every listed weapon, armor and healing with maxHealth set to 200, the 2.0 sprint
        /// cap, the ad-free, clothing, tank and GodMod preferences, and godMod on the player. With
        /// shop true the money goes through this shop's TakeMoney, whose display animates and whose
        /// saving is left to Buy. With shop false it goes straight to PlayerManager.TakeMoney and
        /// is saved here, so the call is complete on its own.
        /// </summary>
        public void UnlockAll(bool shop)
        {
            // PlayerManager weapon indices, the same set that Buy maps shop ids 0 to 12 onto.
            // Indices below 19 get TakeWeapon(index, 10, true), while 19 and 20 get 1998 and
            // false.
            int[] weapons = { 1, 2, 3, 4, 5, 6, 10, 11, 15, 17, 18, 19, 20 };
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i] < 19)
                {
                    PlayerManager.inst.TakeWeapon(weapons[i], 10, true);
                }
                else
                {
                    PlayerManager.inst.TakeWeapon(weapons[i], 1998, false);
                }
            }

            PlayerManager.inst.player.TakeArmor(999);
            PlayerManager.inst.player.maxHealth = 200;
            PlayerManager.inst.player.TakeHeal((int)999);
            PlayerManager.inst.sprintUI.sliderSp.maxValue = 2.0f;

            // Same guard as the donation cases: the flag, PlayerManager.noAD and the hidden
            // ad-removal item change only if NOAD is still 0.
            if (PlayerPrefs.GetInt("NOAD") == 0)
            {
                PlayerPrefs.SetInt("NOAD", 1);
                PlayerManager.inst.noAD = true;
                noADItem.SetActive(false);
            }

            PlayerPrefs.SetInt("Cloth1", 1);
            PlayerPrefs.SetInt("Cloth2", 1);
            PlayerPrefs.SetInt("Cloth3", 1);

            PlayerPrefs.SetInt("GodMod", 1);

            PlayerPrefs.SetInt("Tank", 1);

            PlayerManager.inst.player.godMod = true;

            if (shop)
                TakeMoney((int)1000000);
            else
            {
                PlayerManager.inst.TakeMoney((int)1000000);
                PlayerManager.inst.Save(true);
            }
        }

        /// <summary>
        /// Adds value to the player's money (negative to charge) and to PlayerManager's own
        /// uiMoney, and writes the new total to the HUD text at once. The shop's money label
        /// instead counts toward the total in TakeMoneyIE; while that coroutine runs, further calls
        /// only change the target it reads on each step.
        /// </summary>
        public void TakeMoney(int value)
        {
            AudioManager.inst.ActionSound(PlayerManager.inst.clipMoney, 1.0f);
            PlayerManager.inst.money += value;
            PlayerManager.inst.uiMoney += value;

            PlayerManager.inst.moneyText.text = PlayerManager.inst.money.ToString();

            if (cash == false)
                StartCoroutine(TakeMoneyIE());
        }

        /// <summary>
        /// Moves uiMoney toward the current money every 0.01 s of real time, so it also runs while
        /// timeScale is 0, with each step sized by the remaining gap. Example counting up from 0 to
        /// 5000: three steps of 1000 reach 3000, eighteen of 100 reach 4800, eighteen of 10 reach
        /// 4980 and twenty of 1 reach 5000, 59 steps in all. Counting down has no 100000 step, so
        /// the largest drop per step is 10000.
        /// </summary>
        IEnumerator TakeMoneyIE()
        {
            cash = true;

            while (uiMoney != PlayerManager.inst.money)
            {
                if (uiMoney < PlayerManager.inst.money)
                {
                    if (PlayerManager.inst.money - uiMoney > 200000)
                        uiMoney += 100000;
                    else if (PlayerManager.inst.money - uiMoney > 20000)
                        uiMoney += 10000;
                    else if (PlayerManager.inst.money - uiMoney > 2000)
                        uiMoney += 1000;
                    else if (PlayerManager.inst.money - uiMoney > 200)
                        uiMoney += 100;
                    else if (PlayerManager.inst.money - uiMoney > 20)
                        uiMoney += 10;
                    else
                        uiMoney++;
                }
                else
                {
                    if (uiMoney - PlayerManager.inst.money > 20000)
                        uiMoney -= 10000;
                    else if (uiMoney - PlayerManager.inst.money > 2000)
                        uiMoney -= 1000;
                    else if (uiMoney - PlayerManager.inst.money > 200)
                        uiMoney -= 100;
                    else if (uiMoney - PlayerManager.inst.money > 20)
                        uiMoney -= 10;
                    else
                        uiMoney--;
                }

                money.text = uiMoney.ToString();

                yield return new WaitForSecondsRealtime(.01f);
            }

            // Cleared only once the display matches the money, which lets the next TakeMoney start
            // a new run.
            cash = false;
        }

        #endregion

        /// <summary>
        /// Writes one of five fixed texts to the Text on the animator's object and restarts its
        /// Purchase state. CrossFade with zero duration and time offset 0 on layer 0 jumps straight
        /// to the start of that state, so a new message replays the animation even mid-play. An id
        /// outside 0 to 4 keeps the old text but still replays.
        /// </summary>
        public void MessageShop(int textID)
        {
            switch (textID)
            {
                case 0:
                    mesShop.GetComponent<Text>().text = "Purchase Complete";
                    break;
                case 1:
                    mesShop.GetComponent<Text>().text = "Max Ammo";
                    break;
                case 2:
                    mesShop.GetComponent<Text>().text = "Maximized";
                    break;
                case 3:
                    mesShop.GetComponent<Text>().text = "Changed";
                    break;
                case 4:
                    mesShop.GetComponent<Text>().text = "Already wearing";
                    break;
            }
            mesShop.CrossFade("Purchase", 0, 0, 0);
        }

        //Не в магазине//
        public void OnOffGunShop(bool value)
        {
            // Init runs on both opening and closing, so the shop is reset either way; the minimap
            // and main HUD are active exactly when the shop is not.
            Init();
            AudioManager.inst.Click();
            gunShop.SetActive(value);
            minimap.SetActive(!value);
            canvasUI.SetActive(!value);
        }
        /// <summary>
        /// Hides all six real-money buttons; Init and every item selection call it, so afterwards
        /// at most the selected item's button is visible.
        /// </summary>
        void OffBtns()
        {
            btn2K.SetActive(false);
            btn5K.SetActive(false);
            btn10K.SetActive(false);
            btn100K.SetActive(false);
            btnAll.SetActive(false);
            btnNoAD.SetActive(false);
        }
        /// <summary>
        /// Started by the ad-removal purchase. Waiting for the end of the frame lets that Buy call
        /// finish, including its message and save, before item 20 is selected with a click sound.
        /// </summary>
        IEnumerator Wait()
        {
            yield return new WaitForEndOfFrame();
            OnItemShopClick(20);
        }
    }
}
