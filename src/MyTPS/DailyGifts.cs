/*
 * Shows a cycle of daily money gifts that wraps after day 5. Init reads the saved day and date and
 * sets up each gift's UI: earlier days show as received, later days as locked. The current day can
 * be taken only on a later calendar day than the last take; otherwise the whole panel is hidden.
 * GiftBtn pays the current day's gift, moves the day on, saves the day and date, and closes the
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class DailyGifts : MonoBehaviour
    {
        public List<DayGift> dayGifts;

        public GameObject panelGifts;

        private int lastDay;

        public void Init()
        {
            // A player with nothing saved starts on day 1.
            lastDay = PlayerPrefs.GetInt("Day", 1);
            string savedDate = PlayerPrefs.GetString("LastGiftDate", string.Empty);
            // With no saved date the last take counts as yesterday, so the first gift is offered
            // at once.
            DateTime lastTake = DateTime.Now.AddDays(-1);
            // The date is kept in the invariant culture, so a change of the device's language still reads it;
            // one that doesn't read (kept before in another culture) counts as no gift taken yet.
            if (savedDate != string.Empty)
                DateTime.TryParse(savedDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastTake);
            panelGifts.SetActive(true);
            foreach (DayGift gift in dayGifts)
            {
                if (lastDay == gift.day)
                {
                    // && binds tighter than ||, so the test passes on a later year, a larger month
                    // number, or a larger day within the same month. Example: last take on day 31
                    // of month 1 and now day 1 of month 2 gives 2 > 1, so the gift is offered. A
                    // second visit on the same day fails every part.
                    if (DateTime.Now.Year > lastTake.Year || DateTime.Now.Month > lastTake.Month || DateTime.Now.Day > lastTake.Day && DateTime.Now.Month == lastTake.Month)
                    {
                        gift.btnTake.SetActive(true);
                        gift.btnBig.interactable = true;
                        gift.imageReceived.SetActive(false);
                        gift.receivedText.SetActive(false);
                    }
                    else
                    {
                        gift.btnTake.SetActive(false);
                        gift.btnBig.interactable = false;
                        gift.imageReceived.SetActive(false);
                        gift.receivedText.SetActive(false);

                        panelGifts.SetActive(false);

                        // Returning here skips the remaining entries, so their UI is not updated
                        // by this call.
                        return;
                    }
                }
                if (lastDay > gift.day)
                {
                    gift.btnTake.SetActive(false);
                    gift.imageReceived.SetActive(true);
                    gift.receivedText.SetActive(true);
                    gift.btnBig.interactable = false;
                }
                if (lastDay < gift.day)
                {
                    gift.btnTake.SetActive(false);
                    gift.imageReceived.SetActive(false);
                    gift.receivedText.SetActive(false);
                    gift.btnBig.interactable = false;
                }
            }

        }

        public void GiftBtn()
        {
            foreach (DayGift gift in dayGifts)
            {
                if (lastDay == gift.day)
                {
                    PlayerManager.inst.TakeMoney(gift.money);
                    // The saved day runs from 1 to 5. After day 5, 6 would follow, so 1 is stored
                    // instead.
                    PlayerPrefs.SetInt("Day", gift.day + 1 == 6 ? 1 : gift.day + 1);
                    // The date is written in the invariant culture, matching the parse in Init.
                    PlayerPrefs.SetString("LastGiftDate", DateTime.Now.ToString(CultureInfo.InvariantCulture));

                    panelGifts.SetActive(false);

                    PlayerManager.inst.Save(true);
                }
            }
        }

        /// <summary>
        /// One day of the cycle: its number, its money, and the UI pieces that Init switches on and
        /// off.
        /// </summary>
        [Serializable]
        public class DayGift
        {
            public int day;
            public int money;
            public GameObject imageReceived;
            public GameObject btnTake;
            public GameObject receivedText;
            public Button btnBig;
        }
    }
}
