/*
 * Drives the armory screen where the player picks a vehicle and mounts turrets before a match.
 * Start loads the saved data and calls bindData. bindData rebuilds a page of up to three TurretBox
 * thumbnails and one VehicleBox per owned vehicle, and wires their events back here. Every unlock,
 * mount change, purchase, vehicle touch or page change ends in another bindData, so the screen is
 * redrawn from DataManager.Instance.CurrentData. RunMatch checks the selected vehicle and may ask
 * about empty sockets through a yes/no toast; runMatch then sets readyToStart, and Update starts
 * the match a few frames later.
 */
using System;
using Assets.Logic.Actors.Turrets;
using UnityEngine;
using System.Linq;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Data;
using Assets.Logic.Velnefen;
using i18N = Assets.Logic.Globalization.i18N;

namespace Assets.Logic.GUIS
{
    public class TurretArmory : MonoBehaviour
    {
        public GameObject LoadScreen;
        public GameObject TurretBox;
        public GameObject VehicleBox;
        /// <summary>
        /// Parent of the turret thumbnails; bindData expects every child to carry a TurretBox and
        /// destroys all of them on each rebuild.
        /// </summary>
        public GameObject Container;
        /// <summary>
        /// Parent of the vehicle thumbnails, cleared and refilled by bindData.
        /// </summary>
        public GameObject VehicleContainer;
        public GameObject InfoText;
        public GameObject TurrentInfoText;
        public GameObject PlayerInfotex;
        public GameObject StoreWindow;

        public GameObject prevBtn;
        public GameObject nextBtn;


        /// <summary>
        /// TP2 shows this texture whether locked or not; the LOCK variants below are used only for
        /// TP1, TP3 and TP4.
        /// </summary>
        public Texture BuggyTexture;
        public Texture DusterTexture;
        public Texture TitanTexture;
        public Texture GoliathTexture;

        public Texture DusterTextureLOCK;
        public Texture TitanTextureLOCK;
        public Texture GoliathTextureLOCK;

        /// <summary>
        /// Set by runMatch; while true, Update counts frames and then starts the match.
        /// </summary>
        private bool readyToStart { get; set; }

        
        /// <summary>
        /// Zero-based page of the turret list, three turrets per page.
        /// </summary>
        int pageIndex;
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                // Rejects negative pages and pages that would start past the end of the list. With
                // 7 turrets, pages 0, 1 and 2 start at 0, 3 and 6 and are accepted, while page 3
                // would start at 9 and is ignored. With an empty list every value is rejected, so
                // the index stays put and the buttons are left as they are.
                if (value < 0 || DataManager.Instance.CurrentData.TurretTressure.Count <= value * 3) return;
                pageIndex = value;

                if (value == 0)
                {
                    prevBtn.SetActive(false);
                }
                else
                {
                    prevBtn.SetActive(true);
                }
                // Next is hidden when the following page would start at or past the end. With 7
                // turrets, page 1 gives 6 < 7 so Next shows; page 2 gives 9 >= 7 so it hides.
                if(DataManager.Instance.CurrentData.TurretTressure.Count <= (value + 1) * 3)
                {
                    nextBtn.SetActive(false);
                }
                else
                {
                    nextBtn.SetActive(true);
                }
            }
        }



        // Use this for initialization
        void Start()
        {
            // Subscribed once here; a purchase in the store window rebuilds the screen so the new
            // gold and items appear.
            StoreWindow.GetComponent<AndroidStoreWindow>().OnPurchase += TurretArmory_OnPurchase;

            // Data must be loaded before anything below reads CurrentData.
            DataManager.Instance.LoadData();
            Manager.Instance.CurrentMission = DataManager.Instance.CurrentData.Mission;
            bindData();

            SetTurretInfo();
        }

        void TurretArmory_OnPurchase()
        {
            bindData();
        }

        void BindGems()
        {
            PlayerInfotex.GetComponent<UnityEngine.UI.Text>().text = DataManager.Instance.CurrentData.Gold.ToString();
        }

        /// <summary>
        /// Shows the selected vehicle's socket usage, e.g. "Mounted Turrets: 2/3", and hides the
        /// text when no vehicle is selected.
        /// </summary>
        void SetTurretInfo()
        {
            if (DataManager.Instance.CurrentData.Vehicle != null)
            {
                TurrentInfoText.SetActive(true);
                TurrentInfoText.GetComponent<UnityEngine.UI.Text>().text = string.Format("Mounted Turrets: {0}/{1}", DataManager.Instance.CurrentData.Vehicle.Turrets.Count, DataManager.Instance.CurrentData.Vehicle.SocketLimit);
            }
            else
            {
                TurrentInfoText.SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds both thumbnail rows from CurrentData and refreshes the gold display. It can be
        /// called repeatedly because the old children are torn down first.
        /// </summary>
        public void bindData()
        {
            foreach (Transform item in Container.transform)
            {
                var tb = item.GetComponent<TurretBox>();
                // Handlers are removed before destroying, so this screen keeps no subscriptions to
                // boxes that are going away; the new boxes get fresh ones below.
                tb.OnTouch -= tb_OnTouch;
                tb.OnUnlock -= tb_OnUnlock;
                tb.OnMountChange -= tb_OnMountChange;
                // Unity defers Destroy to the end of the frame, so destroying children while
                // iterating them does not disturb the loop.
                GameObject.Destroy(item.gameObject);
            }

            foreach (Transform item in VehicleContainer.transform)
            {
                GameObject.Destroy(item.gameObject);
            }

            // Takes up to three turrets for the current page; page 1 skips 3 and takes indices 3
            // to 5. The query is deferred, so Count() and ElementAt below evaluate it again on
            // each call.
            var taken = DataManager.Instance.CurrentData.TurretTressure.Skip(PageIndex * 3).Take(3);



            var rect = Container.GetComponent<RectTransform>().rect;

            for (int j = 0; j < taken.Count(); j++)
            {
                GameObject thumb = (GameObject)Instantiate(TurretBox);
                thumb.transform.parent = Container.transform;


                var tr = thumb.GetComponent<RectTransform>();
                tr.localScale = new Vector3(1, 1, 1);

                // Lays the boxes out left to right with a 30-unit gap, starting one box width in
                // from the container's left edge and 60 units below its top. Example: a 600×200
                // container and box width 100 give x = -200, -70, 60 for j = 0, 1, 2, and y = 40.
                tr.anchoredPosition = new Vector2(tr.rect.width + j * (tr.rect.width + 30) - rect.width / 2, -60 + rect.height / 2);

                // Resets depth to zero after the anchored placement.
                tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, 0);
                tr.localRotation = new Quaternion(0, 0, 0, 0);


                var tb = thumb.GetComponent<TurretBox>();
                tb.OnTouch += tb_OnTouch;
                tb.OnUnlock += tb_OnUnlock;
                // Turret must be set here, before the box's Start runs, because Start reads it for
                // the label and texture.
                tb.Turret = taken.ElementAt(j);
                tb.OnMountChange += tb_OnMountChange;

                // Restores the selector on the turret that was focused before the rebuild. The
                // match is by ID because the boxes are new objects.
                if (DataManager.Instance.FocusTurret != null && DataManager.Instance.FocusTurret.ID == tb.Turret.ID)
                {
                    enableSelectionFrame(thumb.transform, true);
                }

                // Shows the "Mounted" badge from the turret's flag; vb_OnTouch and
                // TurretBox.Touched keep that flag in step with the selected vehicle.
                thumb.transform.Find("Mounted").gameObject.SetActive(tb.Turret.Mounted);
                
            }

            rect = VehicleContainer.GetComponent<RectTransform>().rect;

            var vehicles = DataManager.Instance.CurrentData.Vehicles.ToList();
            for (int j = 0; j < vehicles.Count; j++)
            {
                GameObject thumb = (GameObject)Instantiate(VehicleBox);
                thumb.transform.parent = VehicleContainer.transform;


                var tr = thumb.GetComponent<RectTransform>();
                tr.localScale = new Vector3(1, 1, 1);

                // Places vehicles left to right with a 70-unit gap, the first one a box width from
                // the anchor; width 120 gives x = 120, 310, 500.
                tr.anchoredPosition3D = new Vector3(tr.rect.width + j * tr.rect.width + j * 70, 0, 0);

                var vehicle = vehicles.ElementAt(j);
                var vb = thumb.GetComponent<VehicleBox>();
                vb.Vehicle = vehicle;
                vb.OnTouch += vb_OnTouch;
                vb.OnUnlock += vb_OnUnlock;

                // Only TP1 to TP4 get a texture here; any other type keeps whatever the VehicleBox
                // prefab shows.
                switch (vehicle.VehicleType)
                {
                    case BattleVehicles.TP2:
                        thumb.GetComponent<UnityEngine.UI.RawImage>().texture = BuggyTexture;
                        break;
                    case BattleVehicles.TP1:
                        thumb.GetComponent<UnityEngine.UI.RawImage>().texture = vehicle.Unlocked ? DusterTexture : DusterTextureLOCK;
                        break;
                    case BattleVehicles.TP3:
                        thumb.GetComponent<UnityEngine.UI.RawImage>().texture = vehicle.Unlocked ? TitanTexture : TitanTextureLOCK;
                        break;
                    case BattleVehicles.TP4:
                        thumb.GetComponent<UnityEngine.UI.RawImage>().texture = vehicle.Unlocked ? GoliathTexture : GoliathTextureLOCK;
                        break;
                    case BattleVehicles.TP5:
                        break;
                    case BattleVehicles.TP6:
                        break;
                    case BattleVehicles.EN1:
                        break;
                    case BattleVehicles.EN2:
                        break;
                    case BattleVehicles.EN3:
                        break;
                    case BattleVehicles.EN4:
                        break;
                    case BattleVehicles.EN5:
                        break;
                    case BattleVehicles.EN6:
                        break;
                    default:
                        break;
                }

                // Selection is matched by VehicleType, so any vehicle sharing the selected
                // vehicle's type is also framed.
                if (DataManager.Instance.CurrentData.Vehicle != null && DataManager.Instance.CurrentData.Vehicle.VehicleType == vehicle.VehicleType)
                {
                    enableSelectionFrame(thumb.transform, true);
                }
            }
            BindGems();
        }

        /// <summary>
        /// The socket text is updated first, then the rebuild redraws every Mounted badge after a
        /// mount or unmount.
        /// </summary>
        void tb_OnMountChange()
        {
            SetTurretInfo();
            bindData();
        }

        void vb_OnUnlock()
        {
            bindData();
        }

        void tb_OnUnlock()
        {
            bindData();
        }

        /// <summary>
        /// Turns off the selector on every turret thumbnail on the page.
        /// </summary>
        void tb_OnTouch(object sender)
        {
            foreach (Transform item in Container.transform)
            {
                enableSelectionFrame(item.transform, false);
            }
        }

        /// <summary>
        /// Clears the vehicle selectors, syncs the turret flags with the newly selected vehicle,
        /// then redraws. SetTurretInfo runs last so the socket count refers to that vehicle.
        /// </summary>
        void vb_OnTouch(object sender)
        {
            foreach (Transform item in VehicleContainer.transform)
            {
                enableSelectionFrame(item.transform, false);
            }

            // Changing vehicle resets every Mounted flag to whether the current vehicle holds that
            // turret, since the old flags belonged to the previous vehicle's sockets.
            var vehicle = DataManager.Instance.CurrentData.Vehicle;
            foreach (var item in DataManager.Instance.CurrentData.TurretTressure)
            {
                item.Mounted = vehicle != null && vehicle.Turrets.Any(d => d.ID == item.ID);
            }

            //remove all mount gui

            bindData();
            SetTurretInfo();
        }

        /// <summary>
        /// Assumes the thumbnail prefab has a child named "Selector".
        /// </summary>
        private void enableSelectionFrame(Transform item, bool enabled)
        {
            item.transform.Find("Selector").gameObject.SetActive(enabled);
        }

        public void RunMatch()
        {
            if (DataManager.Instance.CurrentData.Vehicle == null)
            {
                Manager.Instance.Toast(i18N.Instance.Labels.SelectAVehicle, Toastz.ToastTypes.OK);
                return;
            }

            var totalSockets = DataManager.Instance.CurrentData.Vehicle.SocketLimit;
            var totalMounted = DataManager.Instance.CurrentData.Vehicle.Turrets.Count;

            // Asks before starting with free sockets; SocketLimit 3 with 1 turret mounted formats
            // the message with 2. The handler is attached just before the toast and removes itself
            // on any answer.
            if (totalSockets > totalMounted)
            {
                Manager.Instance.OnToastConfirm += Instance_OnRunToastConfirm;
                Manager.Instance.Toast(String.Format(i18N.Instance.Labels.HasEmptySlotsAvailable, totalSockets - totalMounted), Toastz.ToastTypes.YesNo);
            }
            else
            {
                runMatch();
            }

        }

        /// <summary>
        /// BakedData is set from CurrentData and the load screen is shown; the actual start is left
        /// to Update.
        /// </summary>
        private void runMatch()
        {
            DataManager.Instance.BakedData = DataManager.Instance.CurrentData;
            LoadScreen.SetActive(true);
            readyToStart = true;
        }

        /// <summary>
        /// Asks for confirmation; Instance_OnToastConfirm performs the deletion only on Yes.
        /// </summary>
        public void Delete()
        {
            Manager.Instance.OnToastConfirm += Instance_OnToastConfirm;
            Manager.Instance.Toast(i18N.Instance.Labels.AreYouSure, Toastz.ToastTypes.YesNo);
        }

        void Instance_OnToastConfirm(Toastz.BTNTypes btnType)
        {
            // Detaching first means a later toast elsewhere cannot trigger this handler again,
            // whichever button was pressed.
            Manager.Instance.OnToastConfirm -= Instance_OnToastConfirm;
            if (btnType != Toastz.BTNTypes.Yes) return;
            DataManager.Instance.Delete();
            bindData();
        }

        void Instance_OnRunToastConfirm(Toastz.BTNTypes btnType)
        {
            Manager.Instance.OnToastConfirm -= Instance_OnRunToastConfirm;
            if (btnType != Toastz.BTNTypes.Yes) return;
            runMatch();
        }

        /// <summary>
        /// If the setter rejects the new page, the index stays where it was and bindData redraws
        /// the same page.
        /// </summary>
        public void ChangePage(int diff)
        {
            PageIndex += diff;
            bindData();
        }

        /// <summary>
        /// Spends gold on DataManager.Instance.FocusUnlockable when it exists, is still locked and
        /// is affordable. For example, 500 gold and a cost of 300 leave 200, and the unlock is
        /// saved. This method does not rebind the screen.
        /// </summary>
        public void UnlockItem()
        {
            //Lock vs Unlock
            if (DataManager.Instance.FocusUnlockable != null
                && !DataManager.Instance.FocusUnlockable.Unlocked
                && DataManager.Instance.CurrentData.Gold >= DataManager.Instance.FocusUnlockable.Cost)
            {
                DataManager.Instance.FocusUnlockable.Unlocked = true;
                DataManager.Instance.CurrentData.Gold  -= DataManager.Instance.FocusUnlockable.Cost;
                DataManager.Instance.SaveData();

            }
            else
            {
                Manager.Instance.Notify("Can not unlock!");
            }
        }



        void Update()
        {
            if (readyToStart)
            {
                // The post-increment compares the old count, so StartMatch is first called on the
                // seventh Update after readyToStart was set. The load screen is therefore active
                // for several frames first.
                if (frameCounter++ > 5)
                {
                    Manager.Instance.StartMatch(false);
                }
            }
        }
        /// <summary>
        /// Frames counted since readyToStart was set.
        /// </summary>
        int frameCounter =0;

    }
}
