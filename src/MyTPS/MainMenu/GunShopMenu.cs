/*
 * Runs the main-menu shop. Awake gathers the tab pages, the info widgets and the weapon, stat and
 * cloth items into one list. Init runs each time OnOffGunShop opens or closes the shop; it reloads
 * the balance from PlayerPrefs and selects a starting tab and item. Tab and item buttons call
 * OnPanelItemsClick and OnItemShopClick, and OnItemShop finds the item by id, shows its preview
 * and price, and stores it in currentItem. Buy reads currentItem to grant weapons, ammo, stats,
 * clothes or flags, all kept in PlayerPrefs keys such as "money", "Weap"+n and "Ammo"+n. TakeMoney
 * saves a new balance at once, and TakeMoneyIE animates the shop counter toward it.
 */
using MyTPS.Shop;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace MyTPS.MainMenu
{
    //Gun Shop Menu Controller
    public class GunShopMenu : MonoBehaviour
    {
        // Shop selection panel
        public GameObject gunShop; 
        //Main menu panel
        public GameObject menu; 
        /// <summary>
        /// Animator on the purchase-message label. MessageShop writes into the Text on the same
        /// GameObject and replays this Animator's "Purchase" state.
        /// </summary>
        public Animator mesShop;
        public Text itemName;
        /// <summary>
        /// Shop balance label. Init sets it directly; after that, only the TakeMoneyIE counter
        /// updates it.
        /// </summary>
        public Text money;
        // Panel choose of item
        public GameObject panelItem;
        // Warehouse
        private ScrollRect scrollItem; 
        /// <summary>
        /// Tab pages, one for each child of the scroll rect's first child, in sibling order. A
        /// page's index in this list is the id that OnPanelItems takes.
        /// </summary>
        private List<GameObject> itemContents;
        // Panel buy the item
        public GameObject buttonBuy; 
        /// <summary>
        /// Buy button component. Its interactable flag is worked out again from curMoney each time
        /// an item is shown or bought.
        /// </summary>
        private Button buyInteractive;
        /// <summary>
        /// Price label on the buy button. It shows the weapon price, the ammo price, the stat price
        /// or "Get changed" for an owned outfit.
        /// </summary>
        private Text gameMoneyText;
        /// <summary>
        /// Balance the animated counter is showing now. It trails curMoney until TakeMoneyIE
        /// catches up.
        /// </summary>
        [HideInInspector]
        public int uiMoney;
        /// <summary>
        /// Real balance, which TakeMoney keeps equal to the "money" PlayerPrefs value. Every check
        /// of whether the player can afford something compares against this field.
        /// </summary>
        [HideInInspector]
        public int curMoney;
        /// <summary>
        /// True while TakeMoneyIE is running, so further TakeMoney calls don't start a second
        /// counter coroutine.
        /// </summary>
        private bool cash;

        // Моделі предметів
        public List<GameObject> models;
        // Інфо по предмету
        public GameObject panelInfo;
        /// <summary>
        /// First child of panelInfo: the description text shown for stat items.
        /// </summary>
        private GameObject info;
        private Text infoText;
        /// <summary>
        /// Second child of panelInfo: the damage and rate-of-fire sliders shown for weapons.
        /// </summary>
        private GameObject sliders;
        public Slider damageSlider;
        public Image damageColor;
        public Slider rateOfFireSlider;
        public Image rofColor;
        /// <summary>
        /// Slider fill colours by value: low up to 0.2, middle up to 0.7, high above 0.7.
        /// </summary>
        public Color low;
        public Color middle;
        public Color high;
        // Панель покупки патронів
        public GameObject ammoPanel;
        /// <summary>
        /// Ammo type pictures. ImageAmmo keeps exactly one of the three active for ids 0 to 2.
        /// </summary>
        public GameObject lightImage;
        public GameObject middleImage;
        public GameObject heavyImage;
        // Панель покупки за донат у free-версії
        public GameObject donateShop;
        /// <summary>
        /// Ammo panel labels: the rounds added by one ammo purchase, and the rounds saved in
        /// PlayerPrefs for this weapon.
        /// </summary>
        public Text itemsAmmo;
        public Text currentAmmo;
        // Усі можливи зброї
        public List<Weapon> scrpbWeapons;
        // Кнопки
        [Space(5)][Header("Buttons")]
        public GameObject btn2K;
        public GameObject btn5K;
        public GameObject btn10K;
        public GameObject btn100K;
        public GameObject btnNoAD;
        public GameObject btnAll;
        /// <summary>
        /// Shop entry for removing ads. Init shows it only while the "NOAD" flag is 0, and every
        /// path that sets the flag hides it.
        /// </summary>
        public GameObject noADItem;
        /// <summary>
        /// Tab and item buttons that MenuManager marks as current when the shop opens. The _g pair
        /// is used when the shop opens on the real-money tab, the _a pair otherwise.
        /// </summary>
        public GameObject firstTip_g;
        public GameObject firstItem_g;
        public GameObject firstTip_a;
        public GameObject firstItem_a;

        // ШОП
        [Space(5)][Header ("Shop Items")]
        // Об'єкти зброї
        public List<WeaponShopSrpt> weapons;
        // Об'єкти покращень характеристик
        public List<StatsShopSrpt> stats;
        // Об'єкти одежі
        public List<ClothShopSrpt> clothes;
        /// <summary>
        /// Weapons, stats and clothes, packed in that order in Awake. Items are found by their id
        /// field, not by their position.
        /// </summary>
        private List<ItemShopSrpt> allItems;
        /// <summary>
        /// Item selected by OnItemShop and used by Buy and CheckMoney. Init clears it and then
        /// selects a starting item straight away.
        /// </summary>
        private ItemShopSrpt currentItem;

        /// <summary>
        /// Builds the lists once. The ScrollRect under panelItem must have the tab pages under its
        /// first child, and panelInfo must have the text at child 0 and the sliders at child 1.
        /// Otherwise these lookups throw or pick the wrong objects.
        /// </summary>
        private void Awake ()
        {
            allItems = new List<ItemShopSrpt>();
            itemContents = new List<GameObject>();
            // Знаходим по ієрархії
            scrollItem = panelItem.GetComponentInChildren<ScrollRect>();
            for (int i = 0; i < scrollItem.transform.GetChild(0).childCount; i++) {
                itemContents.Add(scrollItem.transform.GetChild(0).GetChild(i).gameObject);
            }

            buyInteractive = buttonBuy.GetComponent <Button> ();
            gameMoneyText = buttonBuy.GetComponentInChildren<Text>();
            info = panelInfo.transform.GetChild(0).gameObject;
            infoText = info.GetComponent<Text>();
            sliders = panelInfo.transform.GetChild(1).gameObject;
            // Упаковуємо предмети в один список.
            for (int i = 0; i < weapons.Count; i++)
            {
                // Packing order matters only when two items share an id; OnItemShop then applies
                // each match in turn.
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
        /// Puts the shop into its starting state. OnOffGunShop calls it on opening and on closing,
        /// so a balance changed outside the shop, for example by UnlockAll(false), is reloaded
        /// here.
        /// </summary>
        public void Init ()
        {
            // Init Panels
            currentItem = null;
            // A missing "money" key counts as 0 coins.
            curMoney = PlayerPrefs.GetInt("money", 0);
            // Because the counter starts equal to the balance, TakeMoneyIE has nothing to animate
            // until the next change.
            uiMoney = curMoney;
            money.text = uiMoney.ToString();
            itemName.text = "";
            panelItem.SetActive(false);
            buttonBuy.SetActive(false);
            panelInfo.SetActive(false);
            // Hides the real-money buttons before a starting item is chosen; OnItemShop turns on
            // only the one that item needs.
            OffBtns ();

            if (PlayerPrefs.GetInt("NOAD", 0) == 0) noADItem.SetActive(true);
            else noADItem.SetActive(false);

            // All previews start hidden; the OnItemShop call below turns on the one for the
            // starting item.
            foreach (GameObject m in models) m.SetActive(false);

            // Деактивуємо кнопки покупки за донат, якщо це преміум версія. 
            if (AdsManager.Instance && AdsManager.Instance.market != Market.AppStore) {
                OnPanelItems(5); // Відкриваємо панель покупок за донат
                OnItemShop(22); // Показуємо пропозицію розблокувати все
                // Позначаємо поточну вкладку і предмет
                MenuManager.inst.CurrentIcon(true, firstTip_g.transform);
                MenuManager.inst.CurrentIcon(false, firstItem_g.transform);
            }
            else {
                donateShop.SetActive(false);
                OnPanelItems(0); // Відкриваємо першу панель
                OnItemShop(0); // Показуємо перший предмет
                // Позначаємо поточну вкладку і предмет
                MenuManager.inst.CurrentIcon(true, firstTip_a.transform);
                MenuManager.inst.CurrentIcon(false, firstItem_a.transform);
            }
        }

        // Активація панелі для вибору категорії покупки
        public void OnPanelItemsClick (int id)
        {
            // Only button clicks play the click sound; Init calls OnPanelItems directly, so
            // selecting the starting tab is silent.
            MenuManager.inst.Click();
            OnPanelItems(id);
        }

        /// <summary>
        /// Shows only the page at index id and points the scroll rect at it, so dragging scrolls
        /// that page. An id outside the list hides every page and leaves scrollItem.content
        /// unchanged.
        /// </summary>
        private void OnPanelItems (int id) {
            panelItem.SetActive(true);
            for (int i = 0; i < itemContents.Count; i++)
            {
                if (id == i) {
                    scrollItem.content = itemContents[id].GetComponent<RectTransform>();
                    itemContents[i].SetActive(true);
                }
                else itemContents[i].SetActive(false);
            }
        }

        // Обробка натискання кнопки вибору предмету зі списку
        public void OnItemShopClick(int id)
        {
            // Wait also comes through here, so the reselection that follows removing ads plays a
            // click.
            MenuManager.inst.Click();
            OnItemShop(id);
        }

        // Активуємо панель обран предмету, задаємо значення. Шукаємо в allItems предмет по індексу з кнопки.
        private void OnItemShop(int id) 
        {
            // Donate buttons, the buy button, the info panel and the ammo panel are reset first,
            // so each selection starts from the same state. Later steps turn on only what the item
            // needs. The ammo check further down relies on ammoPanel being off unless
            // SwitchAmmoPanel turns it on.
            OffBtns ();
            buttonBuy.SetActive(true);
            panelInfo.SetActive(true);
            ammoPanel.SetActive(false);
            // The loop doesn't stop at the first match. A weapon or stat that shares an id with
            // another item is applied again, and the later one wins; a cloth match returns at
            // once. When nothing matches, the previous name, model and price stay on screen.
            for (int i = 0; i < allItems.Count; i++)
			{
                if (allItems[i].id == id) {
                    currentItem = allItems[i];
                    itemName.text = allItems[i].name;

                    // Clothes are previewed on the last entry of models, so that list must end
                    // with the mannequin. The info panel is hidden because clothes have no stats.
                    ClothShopSrpt cs = allItems[i] as ClothShopSrpt;
                    if (cs != null) {
                        // Активуємо тільки необхідний зелений маніекен, на якому показуємо одяг
                        panelInfo.SetActive(false);
                        for (int m = 0; m < models.Count - 1; m++) models[m].SetActive(false);
                        models[models.Count - 1].SetActive(true);
                        models[models.Count - 1].GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = cs.cloth;
                        // Виводимо суму покупки одягу
                        switch (cs.id)
                        {
                            // Item 24 has no ownership key, so it can always be put on.
                            case 24: 
                                gameMoneyText.text = "Get changed";
                                buyInteractive.interactable = true;
                                break;
                            // Items 25 to 27 read Cloth1 to Cloth3. An owned outfit shows "Get
                            // changed" and the button is always enabled. Otherwise the price is
                            // shown and the button is enabled only when curMoney covers it: cost
                            // 500 with 400 coins disables it, cost 500 with 500 coins enables it.
                            case 25: 
                                if (PlayerPrefs.GetInt("Cloth1", 0) == 1) {
                                    gameMoneyText.text = "Get changed";
                                    buyInteractive.interactable = true;
                                }
                                else {
                                    gameMoneyText.text = cs.cost.ToString();
                                    if (currentItem.cost <= curMoney) buyInteractive.interactable = true;
                                    else buyInteractive.interactable = false;
                                } 
                                break;
                            case 26: 
                                if (PlayerPrefs.GetInt("Cloth2", 0) == 1) {
                                    gameMoneyText.text = "Get changed";
                                    buyInteractive.interactable = true;
                                }
                                else {
                                    gameMoneyText.text = cs.cost.ToString();
                                    if (currentItem.cost <= curMoney) buyInteractive.interactable = true;
                                    else buyInteractive.interactable = false;
                                } 
                                break;
                            case 27: 
                                if (PlayerPrefs.GetInt("Cloth3", 0) == 1) {
                                    gameMoneyText.text = "Get changed";
                                    buyInteractive.interactable = true;
                                }
                                else {
                                    gameMoneyText.text = cs.cost.ToString();
                                    if (currentItem.cost <= curMoney) buyInteractive.interactable = true;
                                    else buyInteractive.interactable = false;
                                } 
                                break;
                            default: break;
                        }
                        // Returning here skips the weapon and stat handling below, which would
                        // show the info panel again and switch models by id.
                        return;
                    }

                    // Активуємо модель патрона або зброї
                    for (int m = 0; m < models.Count; m++)
					{
                        // Models are indexed by item id, so models[3] is the preview for item 3.
                        // An item whose id has no matching index hides every model.
                        if (allItems[i].id == m) models[m].SetActive(true);
                        else models[m].SetActive(false);
					}

                    WeaponShopSrpt ws = allItems[i] as WeaponShopSrpt;
                    if (ws != null) {
                        // Вмикаємо картинку з видом боєприпасів 
                        // Light - left-top
                        // Middle - right-top
                        // Heavy - down
                        switch (ws.id) 
                        {
                            // Each weapon id maps to an ammo picture (0 light, 1 middle, 2 heavy)
                            // and to the number used in its "Weap" and "Ammo" PlayerPrefs keys.
                            // Buy uses the same numbers (item 4 uses key 6, item 5 uses key 5), so
                            // the two switches must be changed together.
                            case 0: 
                                ImageAmmo(0);
                                SwitchAmmoPanel(ws, 1);
                                break;
                            case 1:
                                ImageAmmo(0);
                                SwitchAmmoPanel(ws, 2);
                                break;
                            case 2: 
                                ImageAmmo(0);
                                SwitchAmmoPanel(ws, 3);
                                break;
                            case 3:
                                ImageAmmo(0);
                                SwitchAmmoPanel(ws, 4);
                                break;
                            case 4: 
                                ImageAmmo(1);
                                SwitchAmmoPanel(ws, 6); // Weap5
                                break;
                            case 5: 
                                ImageAmmo(1);
                                SwitchAmmoPanel(ws, 5); // Weap6
                                break;
                            case 6: 
                                ImageAmmo(1);
                                SwitchAmmoPanel(ws, 11);
                                break;
                            case 7: 
                                ImageAmmo(1);
                                SwitchAmmoPanel(ws, 10);
                                break;
                            case 8: 
                                ImageAmmo(1);
                                SwitchAmmoPanel(ws, 15);
                                break;
                            case 9: 
                                ImageAmmo(2);
                                SwitchAmmoPanel(ws, 17);
                                break;
                            case 10:
                                ImageAmmo(2);
                                SwitchAmmoPanel(ws, 19);
                                break;
                            case 11: 
                                ImageAmmo(2);
                                SwitchAmmoPanel(ws, 20);
                                break;
                            case 12: 
                                ImageAmmo(2);
                                SwitchAmmoPanel(ws, 18);
                                break;
                            default: break;
                        }
                        // Weapons show the sliders in place of the description text.
                        info.SetActive(false);
                        sliders.SetActive(true);
                        // Задаємо значення шкали урону
                        damageSlider.value = ws.damage;
                        // Slider.value is clamped to the slider's range, so the colour follows the
                        // clamped value. Damage 0.2 gives low, 0.5 gives middle and 0.71 gives
                        // high.
                        if (damageSlider.value <= 0.2) damageColor.color = low;
                        else if (damageSlider.value <= 0.7) damageColor.color = middle;
                        else damageColor.color = high;
                        // Задаємо значення швидкострільності
                        rateOfFireSlider.value = ws.rof;
                        // Rate of fire uses the same thresholds and the same three colours as
                        // damage.
                        if (rateOfFireSlider.value <= 0.2) rofColor.color = low;
                        else if (rateOfFireSlider.value <= 0.7) rofColor.color = middle;
                        else rofColor.color = high;
                        
                        // Виводимо ціну предмету відповідно куплений або некуплений 
                        if (ammoPanel.activeSelf == false) {
                            // SwitchAmmoPanel has just opened the ammo panel, but only for an
                            // owned weapon. The panel state therefore picks the price to check:
                            // the weapon price before it is bought, the ammo price after.
                            if (currentItem.cost <= curMoney) buyInteractive.interactable = true; 
                            else buyInteractive.interactable = false; 
                        }
                        else {
                            if (ws.costAmmo <= curMoney) buyInteractive.interactable = true; 
                            else buyInteractive.interactable = false; 
                        }
                    }
                    StatsShopSrpt ss = allItems[i] as StatsShopSrpt;
                    if (ss != null) {
                        // Stats bought with game money show their price. Real-money stats hide the
                        // buy button and show their own dedicated button in its place.
                        if (ss.real == false) {
                            gameMoneyText.text = ss.cost.ToString();
                            // The button is enabled when cost is at most curMoney: a 300-coin stat
                            // with exactly 300 coins can be bought.
                            if (currentItem.cost <= curMoney) buyInteractive.interactable = true; 
                            else buyInteractive.interactable = false; 
                        }
                        else {
                            // Активуємо кнопки покупки за донат
                            buttonBuy.SetActive(false);
                            // Ids 17 to 22 each have their own button. A real-money stat with any
                            // other id leaves no purchase button visible.
                            switch (ss.id)
                            {
                                case 17: btn2K.SetActive(true); break;
                                case 18: btn5K.SetActive(true); break;
                                case 19: btn10K.SetActive(true); break;
                                case 20: btn100K.SetActive(true); break;
                                case 21: btnNoAD.SetActive(true); break;
                                case 22: btnAll.SetActive(true); break;
                                default: break;
                            }
                        }
                        // Every stat item, whether bought with game money or real money, shows its
                        // description in place of the sliders.
                        info.SetActive(true);
                        infoText.text = ss.description;
                        sliders.SetActive(false);
                    }
                }
			} 
        }

        // Вмикаємо картинку з видом боєприпасів 
        // Light - left-top
        // Middle - right-top
        // Heavy - down
        public void ImageAmmo (int id)
        {
            // Any id other than 0, 1 or 2 leaves the three pictures as they were.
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
                default: break;
            }
        }

        // Показуємо кнопку покупки патрона, вмикаємо панельку зі зброєю
        public void SwitchAmmoPanel (WeaponShopSrpt ws, int id)
        {
            // A weapon counts as owned when "Weap"+id is 1, which TakeWeapon sets. If owned, the
            // ammo panel opens and shows the ammo price, the rounds per purchase and the stored
            // rounds. If not owned, only the weapon price is written, and the ammo panel is left
            // as the caller set it.
            if (PlayerPrefs.GetInt("Weap" + id, 0) == 1) {
                ammoPanel.SetActive(true);
                gameMoneyText.text = ws.costAmmo.ToString();
                itemsAmmo.text = ws.amountAmmo.ToString();
                currentAmmo.text = PlayerPrefs.GetInt("Ammo" + id, 0).ToString();
            }
            else {
                gameMoneyText.text = ws.cost.ToString();
            }
        }

        // Перевіряємо грошей для покупки патронів
        private void CheckMoney ()
        {
            // CheckMoney only runs after a purchase in Buy. By then a weapon is owned, so its next
            // purchase is ammo and the check uses costAmmo; every other item uses cost.
            WeaponShopSrpt wss = currentItem as WeaponShopSrpt; 
            if (wss) {
                if (wss.costAmmo <= curMoney) buyInteractive.interactable = true; 
                else buyInteractive.interactable = false; 
            }
            else {
                if (currentItem.cost <= curMoney) buyInteractive.interactable = true; 
                else buyInteractive.interactable = false; 
            }
        }
  
        // Покупка предмету
        public void Buy ()
        {
            // Dispatches on currentItem.id, so an item must already have been selected through
            // OnItemShop. Paths that end in break reach "Purchase Complete" at the bottom. Paths
            // that return show their own message or none.
            MenuManager.inst.Click();
            switch (currentItem.id)
            {
                case 0: 
                    // Every weapon purchase first grants ammo through TakeWeapon (here one
                    // magazine), which also marks the weapon owned. TakeWeapon doesn't touch
                    // ammoPanel, so the check below still shows which case this is: a refill of an
                    // owned weapon, charged costAmmo, or the first purchase, charged cost.
                    TakeWeapon(1, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("pistol_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        // Updates the price and the stored-ammo count shown in the panel.
                        SwitchAmmoPanel(tempWeap, 1);
                    }
                    else {
                        Analytics.CustomEvent("pistol");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(0);
                        // The weapon is owned now, so this call opens the ammo panel and the next
                        // press buys ammo.
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 1);
                    }
                    // Enables or disables the button against the ammo price for the next purchase.
                    CheckMoney();
                    break;
                case 1: 
                    TakeWeapon(2, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("revolver_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 2);
                    }
                    else {
                        Analytics.CustomEvent("revolver");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(0);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 2);
                    }
                    CheckMoney();
                    break;
                case 2: 
                    TakeWeapon(3, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("uzi_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 3);
                    }
                    else {
                        Analytics.CustomEvent("uzi");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(0);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 3);
                    }
                    CheckMoney();
                    break;
                case 3: 
                    TakeWeapon(4, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("scorp_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 4);
                    }
                    else {
                        Analytics.CustomEvent("scorp");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(0);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 4);
                    }
                    CheckMoney();
                    break;
                case 4: 
                    TakeWeapon(6, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("apc9_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 6);
                    }
                    else {
                        Analytics.CustomEvent("apc9");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 6);
                    }
                    CheckMoney();
                    break;
                case 5: 
                    TakeWeapon(5, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("shotgun_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 5);
                    }
                    else {
                        Analytics.CustomEvent("shotgun");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 5);
                    }
                    CheckMoney();
                    break;
                case 6: 
                    TakeWeapon(11, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("ak47_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 11);
                    }
                    else {
                        Analytics.CustomEvent("ak47");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 11);
                    }
                    CheckMoney();
                    break;
                case 7: 
                    TakeWeapon(10, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("m16_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 10);
                    }
                    else {
                        Analytics.CustomEvent("m16");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 10);
                    }
                    CheckMoney();
                    break;
                case 8:
                    TakeWeapon(15, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("sniper_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 15);
                    }
                    else {
                        Analytics.CustomEvent("sniper");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(1);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 15);
                    }
                    CheckMoney();
                    break;
                case 9: 
                    TakeWeapon(17, 1);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("granede_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 17);
                    }
                    else {
                        Analytics.CustomEvent("granede");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 17);
                    }
                    CheckMoney();
                    break;
                case 10: 
                    // With isMagazine false, exactly 300 rounds are added, not 300 magazines.
                    TakeWeapon(19, 300, false);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("flame_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 19);
                    }
                    else {
                        Analytics.CustomEvent("flame");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 19);
                    }
                    CheckMoney();
                    break;
                case 11: 
                    TakeWeapon(20, 300, false);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("minigun_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 20);
                    }
                    else {
                        Analytics.CustomEvent("minigun");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 20);
                    }
                    CheckMoney();
                    break;
                case 12: 
                    // This item adds three magazines per purchase, where items 0 to 9 add one.
                    TakeWeapon(18, 3);
                    if (ammoPanel.activeSelf) {
                        Analytics.CustomEvent("rpg_ammo");
                        WeaponShopSrpt tempWeap = currentItem as WeaponShopSrpt;
                        TakeMoney(-(int)tempWeap.costAmmo);
                        SwitchAmmoPanel(tempWeap, 18);
                    }
                    else {
                        Analytics.CustomEvent("rpg");
                        TakeMoney(-(int)currentItem.cost); 
                        ImageAmmo(2);
                        SwitchAmmoPanel(currentItem as WeaponShopSrpt, 18);
                    }
                    CheckMoney();
                    break;
                case 13: 
                    // Heals only when health is below the maximum (both default to 100). At full
                    // health the player sees "Maximized" and nothing is charged.
                    if (PlayerPrefs.GetInt("health", 100) == PlayerPrefs.GetInt("healthMax", 100)) {
                        MessageShop(2);
                        return;
                    }
                    Analytics.CustomEvent("heal");
                    PlayerPrefs.SetInt("health", PlayerPrefs.GetInt("healthMax", 100)); 
                    TakeMoney(-(int)currentItem.cost); 
                    CheckMoney();
                    break;
                case 14: 
                    if (PlayerPrefs.GetInt("armor", 0) == 50) {
                        MessageShop(2);
                        return;
                    }
                    Analytics.CustomEvent("armor");
                    // Armor is set to 50, not added to. Buying at any other value, including one
                    // above 50, sets it to 50 and charges the cost.
                    PlayerPrefs.SetInt("armor", 50); 
                    TakeMoney(-(int)currentItem.cost); 
                    CheckMoney();
                    break;
                case 15: 
                    // Max health rises by 10 per purchase up to 200. From 190, a purchase gives
                    // 200; the next press only writes 200 again and shows "Maximized" without
                    // charging. A stored value above 200 is pulled back to 200.
                    if (PlayerPrefs.GetInt("healthMax", 100) >= 200) {
                        PlayerPrefs.SetInt("healthMax", 200); 
                        MessageShop(2);
                        return;
                    }
                    Analytics.CustomEvent("health_up");
                    PlayerPrefs.SetInt("healthMax", PlayerPrefs.GetInt("healthMax", 100) + 10); 
                    TakeMoney(-(int)currentItem.cost); 
                    CheckMoney();
                    break;
                case 16: 
                    // Stamina rises by 0.1 per purchase from its default of 1, up to a cap of 2,
                    // in the same way as max health.
                    if (PlayerPrefs.GetFloat("stamina", 1f) >= 2f) {
                        PlayerPrefs.SetFloat("stamina", 2); 
                        MessageShop(2);
                        return;
                    }
                    Analytics.CustomEvent("stamina_up");
                    PlayerPrefs.SetFloat("stamina", PlayerPrefs.GetFloat("stamina", 1f) + 0.1f); 
                    TakeMoney(-(int)currentItem.cost); 
                    CheckMoney();
                    break;
                case 17: 
                    // Items 17 to 20 credit 2000, 5000, 10000 or 100000 coins without charging any
                    // game money. They also turn ads off if the "NOAD" flag is still 0.
                    TakeMoney(2000);
                    if (PlayerPrefs.GetInt("NOAD", 0) == 0) {
                        PlayerPrefs.SetInt("NOAD", 1);
                        MenuManager.inst.noAD.SetActive(false);
                        noADItem.SetActive(false);
                    }
                    break;
                case 18: 
                    TakeMoney(5000);
                    if (PlayerPrefs.GetInt("NOAD", 0) == 0) {
                        PlayerPrefs.SetInt("NOAD", 1);
                        MenuManager.inst.noAD.SetActive(false);
                        noADItem.SetActive(false);
                    }
                    break;
                case 19: 
                    TakeMoney(10000);
                    if (PlayerPrefs.GetInt("NOAD", 0) == 0) {
                        PlayerPrefs.SetInt("NOAD", 1);
                        MenuManager.inst.noAD.SetActive(false);
                        noADItem.SetActive(false);
                    }
                    break;
                case 20: 
                    TakeMoney(100000);
                    if (PlayerPrefs.GetInt("NOAD", 0) == 0) {
                        PlayerPrefs.SetInt("NOAD", 1);
                        MenuManager.inst.noAD.SetActive(false);
                        noADItem.SetActive(false);
                    }
                    break;
                case 21: 
                    // If ads are already off, the player sees "Maximized". Otherwise the flag is
                    // set, and Wait selects item 20 at the end of the frame, so the shop no longer
                    // shows this item.
                    if (PlayerPrefs.GetInt("NOAD", 0) != 0) {
                        MessageShop(2);
                        return;
                    }
                    PlayerPrefs.SetInt("NOAD", 1);
                    MenuManager.inst.noAD.SetActive(false);
                    noADItem.SetActive(false);
                    StartCoroutine(Wait());
                    break;
                case 22: 
                    // Grants everything and adds 1,000,000 coins through the animated counter.
                    UnlockAll(true);
                    break;
                case 23: 
                    // One-time purchase, guarded by the "Tank" flag.
                    if (PlayerPrefs.GetInt("Tank", 0) == 1) {
                        MessageShop(2);
                        return;
                    }
                    TakeMoney(-(int)currentItem.cost);
                    PlayerPrefs.SetInt("Tank", 1);
                    CheckMoney();
                    break;
                case 24:
                    // "Cloth" stores the index of the outfit being worn, which also indexes
                    // MenuManager.inst.skines. Item 24 puts skin 0 back on. Returning skips
                    // "Purchase Complete" and charges nothing.
                    if (PlayerPrefs.GetInt("Cloth", 0) == 0) MessageShop(4);
                    else {
                        MessageShop(3);
                        PlayerPrefs.SetInt("Cloth", 0);
                        MenuManager.inst.smr.sharedMaterial = MenuManager.inst.skines[0];
                    }  
                    return;
                case 25: 
                    // If the outfit is owned, the player switches to it or is told it is already
                    // worn, with no charge. If not, it is charged, marked owned, put on and the
                    // button relabelled. No CheckMoney follows, so the button stays enabled for
                    // changing clothes.
                    if (PlayerPrefs.GetInt("Cloth1", 0) == 1) {
                        if (PlayerPrefs.GetInt("Cloth", 0) == 1) MessageShop(4);
                        else {
                            MessageShop(3);
                            PlayerPrefs.SetInt("Cloth", 1);
                            MenuManager.inst.smr.sharedMaterial = MenuManager.inst.skines[1];
                        }  
                        return;
                    }
                    else {
                        TakeMoney(-(int)currentItem.cost);
                        Analytics.CustomEvent("clothes_1");
                        PlayerPrefs.SetInt("Cloth1", 1);
                        PlayerPrefs.SetInt("Cloth", 1);
                        MenuManager.inst.smr.sharedMaterial = MenuManager.inst.skines[1];
                        gameMoneyText.text = "Get changed";
                    }
                    break;
                case 26: 
                    // Works like item 25, with the Cloth2 flag and skin index 2.
                    if (PlayerPrefs.GetInt("Cloth2", 0) == 1) {
                        if (PlayerPrefs.GetInt("Cloth", 0) == 2) MessageShop(4);
                        else {
                            MessageShop(3);
                            PlayerPrefs.SetInt("Cloth", 2);
                            MenuManager.inst.smr.sharedMaterial = MenuManager.inst.skines[2];
                        }  
                        return;
                    }
                    else {
                        TakeMoney(-(int)currentItem.cost);
                        Analytics.CustomEvent("clothes_2");
                        PlayerPrefs.SetInt("Cloth2", 1);
                        PlayerPrefs.SetInt("Cloth", 2); 
                        MenuManager.inst.smr.sharedMaterial = MenuManager.inst.skines[2];
                        gameMoneyText.text = "Get changed";
                    }
                    break;
                case 27: 
                    // Works like item 25, with the Cloth3 flag and skin index 3.
                    if (PlayerPrefs.GetInt("Cloth3", 0) == 1) {
                        if (PlayerPrefs.GetInt("Cloth", 0) == 3) MessageShop(4);
                        else {
                            MessageShop(3);
                            PlayerPrefs.SetInt("Cloth", 3);
                            MenuManager.inst.smr.sharedMaterial = MenuManager.inst.skines[3];
                        }  
                        return;
                    }
                    else {
                        TakeMoney(-(int)currentItem.cost);
                        Analytics.CustomEvent("clothes_3");
                        PlayerPrefs.SetInt("Cloth3", 1);
                        PlayerPrefs.SetInt("Cloth", 3);
                        MenuManager.inst.smr.sharedMaterial = MenuManager.inst.skines[3];
                        gameMoneyText.text = "Get changed";
                    }
                    break;
                default: break;
            }
            // Reached by every break above, including an id that matches no case.
            MessageShop(0);
        }

        // Розблоковуємо все
        public void UnlockAll (bool shop)
        {
            // Ids below 19 get 10 magazines each; ids 19 and 20 get exactly 1998 rounds.
            // TakeWeapon also marks each one owned.
            int[] temp = { 1, 2, 3, 4, 5, 6, 10, 11, 15, 17, 18, 19, 20 };
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] < 19) TakeWeapon(temp[i], 10); // Weapon
                else TakeWeapon(temp[i], 1998, false); // Ammo
            }

            // Health
            PlayerPrefs.SetInt("armor", 50);
            // Stats are set straight to the caps Buy enforces: max health and health 200, stamina
            // 2, armor 50.
            PlayerPrefs.SetInt("healthMax", 200);
            PlayerPrefs.SetInt("health", 200);
            PlayerPrefs.SetFloat("stamina", 2f);

            if (PlayerPrefs.GetInt("NOAD", 0) == 0) {
                PlayerPrefs.SetInt("NOAD", 1);
                MenuManager.inst.noAD.SetActive(false);
                noADItem.SetActive(false);
            }

            // Marks all three outfits owned without changing the one being worn.
            PlayerPrefs.SetInt("Cloth1", 1);
            PlayerPrefs.SetInt("Cloth2", 1);
            PlayerPrefs.SetInt("Cloth3", 1);

            PlayerPrefs.SetInt("GodMod", 1);
            PlayerPrefs.SetInt("Tank", 1);
            // Додаємо 1 000 000 грошей: з магазину - з анімацією лічильника, інакше - одразу
            if (shop) TakeMoney(1000000);
            else {
                // With the shop closed, the balance changes only in PlayerPrefs and in
                // MenuManager's label. curMoney and uiMoney are not touched, so the shop reads the
                // new value at its next Init.
                int uimoney = PlayerPrefs.GetInt("money", 0);
                uimoney += 1000000;
                PlayerPrefs.SetInt("money", uimoney);
                MenuManager.inst.money.text = uimoney.ToString();
                MenuManager.inst.click.PlayOneShot(MenuManager.inst.coins);
            }
        }

        // Добавляємо або віднімаємо гроші
        public void TakeMoney (int value)
        {
            // value is signed: purchases pass a negated cost, credits pass a positive amount. The
            // new balance is saved and shown in MenuManager at once. The shop's own label catches
            // up through TakeMoneyIE, which reads curMoney on every step and so also follows
            // changes made while it is running.
            MenuManager.inst.click.PlayOneShot(MenuManager.inst.coins);
            curMoney += value;
            MenuManager.inst.money.text = curMoney.ToString();
            PlayerPrefs.SetInt("money", curMoney);
            if (cash == false) StartCoroutine(TakeMoneyIE());
        }

        /// <summary>
        /// Moves uiMoney toward curMoney in steps that shrink as the gap shrinks. Each step is at
        /// most half the gap, so uiMoney never overshoots and the loop ends exactly on curMoney.
        /// From 0 to 2500: one +1000, thirteen +100 to 2300, eighteen +10 to 2480, then twenty +1,
        /// 52 steps in all. Decreases have no 100000 tier, so a large drop moves in steps of 10000.
        /// </summary>
        private IEnumerator TakeMoneyIE ()
        {
            cash = true;
            while(uiMoney != curMoney)
            {
                if (uiMoney < curMoney) {
                    if ((curMoney - uiMoney) > 200000) uiMoney += 100000;
                    else if ((curMoney - uiMoney) > 20000) uiMoney += 10000;
                    else if ((curMoney - uiMoney) > 2000) uiMoney += 1000;
                    else if ((curMoney - uiMoney) > 200) uiMoney += 100;
                    else if ((curMoney - uiMoney) > 20) uiMoney += 10;
                    else uiMoney ++;
                }
                else {
                    if ((uiMoney - curMoney) > 20000) uiMoney -= 10000;
                    else if ((uiMoney - curMoney) > 2000) uiMoney -= 1000;
                    else if ((uiMoney - curMoney) > 200) uiMoney -= 100;
                    else if ((uiMoney - curMoney) > 20) uiMoney -= 10;
                    else uiMoney --;
                }
                money.text = uiMoney.ToString();
                // A realtime wait ignores Time.timeScale, and each step also lasts at least one
                // frame.
                yield return new WaitForSecondsRealtime(0.01f);
            }
            // Cleared only when the counter finishes, so TakeMoney can start a new run once this
            // one has ended.
            cash = false;
        }

        // Зясовуємо ID тексту при покупці
        public void MessageShop (int textID)
        {
            // An id outside 0 to 4 keeps the previous text but still replays the animation.
            switch (textID)
            {
                case 0: mesShop.GetComponent<Text>().text = "Purchase Complete"; break;
                case 1: mesShop.GetComponent<Text>().text = "Max Ammo"; break;
                case 2: mesShop.GetComponent<Text>().text = "Maximized"; break;
                case 3: mesShop.GetComponent<Text>().text = "Changed"; break;
                case 4: mesShop.GetComponent<Text>().text = "Already wearing"; break;
                default: break;
            }
            // A CrossFade of zero length to "Purchase" on layer 0, at normalized time 0, restarts
            // the state. The message therefore replays on every purchase, even while the previous
            // one is still animating.
            mesShop.CrossFade("Purchase", 0f, 0, 0f);
        }
        

        // Виключаємо або включаємо панель GunShop
        public void OnOffGunShop (bool value)
        {
            // Init runs on opening and on closing, so the shop always reopens on its starting tab
            // and item, with the balance freshly loaded.
            Init ();
            MenuManager.inst.Click();
            gunShop.SetActive(value);
            menu.SetActive(!value);
        }

        // Деактивуємо кнопки покупки за донат
        private void OffBtns ()
        {
            // Only OnItemShop turns one of these back on, and only for a real-money stat item.
            btn2K.SetActive(false);
            btn5K.SetActive(false);
            btn10K.SetActive(false);
            btn100K.SetActive(false);
            btnNoAD.SetActive(false);
            btnAll.SetActive(false);
        }

        private IEnumerator Wait ()
        {
            // Waits until the end of the frame, then selects item 20 through the click handler.
            yield return new WaitForEndOfFrame();
            OnItemShopClick(20);
        }

        /*
        Метод видачі боєприпасів
        @param 1: id - айді зброї.
        @param 2: magazine - кількість обойм; якщо isMagazine = false, точна кількість патронів.
        */
        public void TakeWeapon (int id, int magazine, bool isMagazine = true)
        {
            // Every entry with a matching id is updated. An id that is not in scrpbWeapons changes
            // nothing and leaves the weapon unowned. With magazineAmmo 30 and magazine 2, 60
            // rounds are added; with isMagazine false and 300, exactly 300 are added.
            foreach (var item in scrpbWeapons) {
                if (id == item.id) {
                    int value = PlayerPrefs.GetInt("Ammo" + item.id, 0);
                    if (isMagazine == true) value += item.magazineAmmo * magazine;
                    else value += magazine;
                    PlayerPrefs.SetInt("Ammo" + item.id, value);
                    // Setting "Weap"+id to 1 is what makes SwitchAmmoPanel treat the weapon as
                    // owned.
                    PlayerPrefs.SetInt("Weap" + item.id, 1);
                }
            }
            
        }
    }
}
