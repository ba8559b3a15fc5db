/*
 * Drives the end-of-match screen. It stays hidden until the manager's game-end event fires, then
 * shows the stored turrets five per page, the turret just won (if any) in a box of its own, and a
 * stored/limit counter. Every action that changes what is shown (paging, keeping the won turret,
 * answering yes to the delete toast) ends in BindData, which destroys the previous boxes and
 * rebuilds the view from DataManager and Manager. The game-end and toast-confirm handlers each
 * unsubscribe when they run, so each reacts once per subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Logic.GUIS;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Data;
using Assets.Logic.Globalization;
using UnityEngine.UI;
using Assets.Logic.GUIS.Toastz;
using Assets.Logic.Scene;

namespace Assets.Logic.GUIS
{
    public class GameOverMenu : BaseGUI
    {
        //Inspector
        public GameObject TurretCounter;
        public GameObject TurretBox;
        /// <summary>
        /// Zero-based page into the stored turrets. ChangePage moves it and BindData reads it to
        /// pick the slice to show.
        /// </summary>
        public int PageIndex;
        /// <summary>
        /// Holds only the boxes built for the current page and is rebuilt on each BindData, so
        /// tb_OnTouch clears selectors on visible boxes only.
        /// </summary>
        private List<GameObject> turretList;
        private int pageSize = 5;
        void Start()
        {
            this.gameObject.SetActive(false);
            Manager.Instance.OnGameEnd += new DlgOnGameEnd(Instance_OnGameEnd);
            BindData();
        }
        public void ChangePage(int pageInd)
        {
            // pageInd is a step added to the current page, such as -1 or +1. With 12 stored
            // turrets and 5 per page, pages 0 to 2 are valid; a move to page 3 gives 15 >= 12 and
            // is refused.
            int nextPage = PageIndex + pageInd;
            if (nextPage < 0)
                return;
            // A page must start before the end of the stored turrets that BindData pages through.
            if (pageSize * nextPage >= DataManager.Instance.CurrentData.TurretTressure.Count)
                return;
            PageIndex = nextPage;
            BindData();
        }
        private void Instance_OnGameEnd()
        {
            // Unsubscribing here makes the handler run once. OnDestroy removes it again, and
            // removing a handler that is no longer attached does nothing.
            Manager.Instance.OnGameEnd -= new DlgOnGameEnd(Instance_OnGameEnd);
            gameObject.SetActive(true);
            BindData();
        }
        void OnDestroy()
        {
            Manager.Instance.OnGameEnd -= new DlgOnGameEnd(Instance_OnGameEnd);
        }
        public void AddTurretToTresure()
        {
            // The store holds TurretLimit turrets at most; the same limit is shown in the counter
            // text.
            if (DataManager.Instance.CurrentData.TurretTressure.Count >= DataManager.TurretLimit)
            {
                Manager.Instance.Toast(i18N.Instance.Labels.ArmoryIsFull, ToastTypes.OK);
                return;
            }
            // The pending won turret goes into the store and is saved before it is cleared. The
            // rebind then drops the loot box and hides the LootMenu objects.
            DataManager.Instance.CurrentData.TurretTressure.Add(Manager.Instance.AchievedTurret);
            DataManager.Instance.SaveData();
            Manager.Instance.AchievedTurret = null;
            BindData();
        }
        public void MainMenu()
        {
            Manager.Instance.ResetManager();
            Application.LoadLevel((int)Scenes.Garage);
        }
        public void Restart()
        {
            // CurrentData is replaced by BakedData before the match restarts, so the restarted
            // match reads BakedData's values.
            DataManager.Instance.CurrentData = DataManager.Instance.BakedData;
            Manager.Instance.StartMatch(true);
        }
        public void TrashTurret()
        {
            // Subscribes for a single toast only; Instance_OnToastConfirm removes itself on any
            // answer, and only Yes deletes.
            Manager.Instance.OnToastConfirm+=new DLGToast(Instance_OnToastConfirm);
            Manager.Instance.Toast(Globalization.i18N.Instance.Labels.AreYouSure, ToastTypes.YesNo);
        }

        private void Instance_OnToastConfirm(BTNTypes btnType)
        {
            Manager.Instance.OnToastConfirm -= new DLGToast(Instance_OnToastConfirm);
            if (btnType == BTNTypes.Yes)
            {
                DataManager.Instance.Delete();
                BindData();
            }

        }
        void BindData()
        {
            GameObject GoldObj = GameObject.Find("GoldInfo");

            if (GoldObj != null)
                GoldObj.GetComponent<GoldIndicator>().BindData();
            RectTransform parentRect = this.gameObject.GetComponent<RectTransform>();
            // Instantiated clones carry the prefab name plus a (Clone) suffix, so this name test
            // matches every box built earlier, including the loot box.
            foreach (Transform child in this.transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old boxes still
                // exist while the new ones are created below.
                if (child.gameObject.name.Contains(TurretBox.name))
                    UnityEngine.Object.Destroy(child.gameObject);
            }
           
          
            // Takes one page of turrets. With PageIndex 2 and pageSize 5, items 10 to 14 are
            // taken, and a last page may hold fewer.
            List<ITurret> pageTurrets = DataManager.Instance.CurrentData.TurretTressure
                    .Skip(PageIndex * pageSize).Take(pageSize).ToList();
            int boxIndex = 0;
            turretList = new List<GameObject>();
            foreach (ITurret t in pageTurrets)
            {
                GameObject box = (GameObject)UnityEngine.Object.Instantiate(TurretBox);
                box.transform.parent = gameObject.transform;
                RectTransform recttrans = box.GetComponent<RectTransform>();
                recttrans.localScale = new Vector3(1f, 1f, 1f);
                // Boxes sit 100 units apart, starting 70 in from the parent's left edge. With a
                // parent 600 wide, x is -230, -130, -30, 70 and 170.
                recttrans.anchoredPosition = new Vector3((boxIndex * 100) - ( parentRect.rect.width/2) + 70, 1, 1);
                // Forces local z to 0 while keeping the x and y that were just set.
                recttrans.localPosition = new Vector3(recttrans.localPosition.x, recttrans.localPosition.y, 0);
                recttrans.localRotation = new Quaternion(0, 0, 0, 0);

                TurretBox tb= box.GetComponent<TurretBox>();
                tb.Turret = t;
                tb.OnTouch += new DlgOnTouch(tb_OnTouch);
                tb.AbstractBox = true;
                boxIndex++;
                turretList.Add(box);
            }
            // isLooted stays true when no turret is pending. The LootMenu-tagged objects are shown
            // only while a won turret waits to be kept.
            bool isLooted = true;
            if (Manager.Instance.AchievedTurret != null)
            {
                isLooted = false;
                GameObject loot = (GameObject)UnityEngine.Object.Instantiate(TurretBox);
                loot.transform.parent = gameObject.transform;
                RectTransform recttrans = loot.GetComponent<RectTransform>();
                recttrans.localScale = new Vector3(1f, 1f, 1f);
                // The won turret's box is placed at x 0 and 85 units up, apart from the page row.
                recttrans.anchoredPosition = new Vector3(0, 85, 1);
                recttrans.localPosition = new Vector3(recttrans.localPosition.x, recttrans.localPosition.y, 0);
                recttrans.localRotation = new Quaternion(0, 0, 0, 0);

                loot.GetComponent<TurretBox>().Turret = Manager.Instance.AchievedTurret;
                loot.GetComponent<TurretBox>().AbstractBox = true;
                boxIndex++;
            }
            GameObject[] lootMenu = GameObject.FindGameObjectsWithTag("LootMenu");
            foreach (GameObject go in lootMenu)
            {
                go.SetActive(!isLooted);
            }
            // The counter counts every stored turret, not just this page, against TurretLimit.
            TurretCounter.GetComponent<Text>().text = string.Format("{0}/{1}", DataManager.Instance.CurrentData.TurretTressure.Count, DataManager.TurretLimit);
        }

        private void tb_OnTouch(object sender)
        {
            // Clears the selection frame on every box of the current page.
            foreach (GameObject box in turretList)
            {
                enableSelectionFrame(box.transform, false);
            }
        }


       
        private void enableSelectionFrame(Transform item, bool enabled)
        {
            // Each box must have a child named Selector, because Transform.Find returns null when
            // no such child exists.
            item.transform.Find("Selector").gameObject.SetActive(enabled);
        }

    }
}
