/*
 * A tappable harvest icon deriving from GUIZoomControll, shown or hidden depending on the scene
 * and on the farm data of the StructureController it is attached to. Init must be called to hook
 * up the button and start the icon hidden. A tap closes the HUD navigation menu and then calls
 * harvestClick.
 */
using System;
using UnityEngine;


    public class HarvestUIPage : GUIZoomControll
    {
        public UIButton harvestButton;
        public SimpleSprite harvestImage;

        public Action harvestClick = null;

        /// <summary>
        /// Call once after creation; it leaves the icon hidden.
        /// </summary>
        public void Init()
        {
            harvestButton.SetInputDelegate(ClickHarvest);
            InitGetSpriteRoot();

            Hide();
        }

        /// <summary>
        /// Clears the parent so the icon no longer follows its former parent transform.
        /// </summary>
        public void Dettach()
        {
            gameObject.transform.parent = null;
        }

        /// <summary>
        /// Hides only when attached to something that is not a StructureController with farmInfo;
        /// every other path, including both SpotMgr checks, shows the icon.
        /// </summary>
        public void ShowHarvest()
        {
            if (LandMgr.instance.IsMainScene()) //메인 씬이면
            {
                Show();
                return;
            }

            if (mAttachMono != null)
            {
                StructureController ctrl = mAttachMono as StructureController;
                if (ctrl != null && ctrl.farmInfo != null)
                {
                    AutoFarmInfo autoFarm = ctrl.farmInfo as AutoFarmInfo;
                    if (autoFarm != null && !SpotMgr.instance.CheckLimitAction(ESpotType.Frost))
                    {
                        Show();
                        return;
                    }
                    else if (!SpotMgr.instance.CheckLimitAction(ESpotType.Revival))
                    {
                        Show();
                        return;
                    }
                    Show();
                    return;
                }
            }
            else
            {
                Show();
                return;
            }

            Hide();

        }

        /// <summary>
        /// Shows only in the main scene, or when the attached structure's farmInfo is an
        /// AutoFarmInfo and Frost actions are not limited; every other case hides the icon.
        /// </summary>
        public void ShowClear()
        {
            if (LandMgr.instance.IsMainScene()) //메인 씬이면
            {
                Show();
                return;
            }

            if (mAttachMono != null)
            {
                StructureController ctrl = mAttachMono as StructureController;
                if (ctrl != null && ctrl.farmInfo != null)
                {
                    AutoFarmInfo autoFarm = ctrl.farmInfo as AutoFarmInfo;
                    if (autoFarm != null && !SpotMgr.instance.CheckLimitAction(ESpotType.Frost))
                    {
                        Show();
                        return;
                    }
                    else if (!SpotMgr.instance.CheckLimitAction(ESpotType.Revival))
                    {
                        Hide();
                        return;
                    }
                }
                

            }

            Hide();
        }

        /// <summary>
        /// Acts only when inactive: places the icon at (0,3000,0), activates it and re-enables the
        /// component if it was disabled.
        /// </summary>
        public void Show()
        {
            if (gameObject.active == false)
            {
                gameObject.transform.position = Vector3.up * 3000;
                gameObject.SetActiveRecursively(true);

                if (enabled == false)
                    enabled = true;
            }
        }

        public void Hide()
        {
            if (gameObject.active)
            {
                gameObject.SetActiveRecursively(false);
            }
        }

        public void SetHarvestImage(Vector2 pos, int pageNum)
        {
            Singleton<MtrlMgr>.instance.ItemSetTexture(harvestImage.gameObject.transform, pageNum);
            harvestImage.SetLowerLeftPixel(pos);
            harvestImage.UpdateUVs();
        }

        private void ClickHarvest(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                if (MainHud.instance != null && MainHud.instance.navi != null)
                    MainHud.instance.navi.MenuButtonClick(false);


                if (harvestClick != null)
                {
                    harvestClick();
                }


            }
        }
    }
