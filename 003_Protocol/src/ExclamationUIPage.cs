/*
 * A tappable marker icon: a tap closes the HUD navigation menu and then calls markClick. Start
 * hooks up the button, while Show and Hide switch the whole object on and off.
 */
using System;
using UnityEngine;


    public class ExclamationUIPage : GUIZoomControll
    {
        public UIButton markButton;
        public SimpleSprite markImage;

        public Action markClick = null;

        private void Start()
        {
            markButton.SetInputDelegate(ClickMark);
            InitGetSpriteRoot();
        }

        public void Hide()
        {
            if (gameObject.active)
            {
                gameObject.SetActiveRecursively(false);
            }
        }

        public void Show()
        {        
            if (gameObject.active == false)
            {
                // Acts only when inactive; the object is placed at (0,3000,0) before it is
                // activated.
                gameObject.transform.position = Vector3.up * 3000;
                gameObject.SetActiveRecursively(true);
            }
        }

        public void SetMarkImage(Vector2 pos, int pageNum)
        {
            // Sets the texture page first, then the cell's lower-left pixel, then refreshes the
            // UVs.
            Singleton<MtrlMgr>.instance.ItemSetTexture(markImage.gameObject.transform, pageNum);
            markImage.SetLowerLeftPixel(pos);
            markImage.UpdateUVs();
        }

        private void ClickMark(ref POINTER_INFO ptr)
        {
            // Only taps act, and the menu is closed before the callback runs.
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                if (MainHud.instance != null && MainHud.instance.navi != null)
                {
                    MainHud.instance.navi.MenuButtonClick(false);
                }

                if (markClick != null)
                {
                    markClick();
                }        
            }
        }
    }
