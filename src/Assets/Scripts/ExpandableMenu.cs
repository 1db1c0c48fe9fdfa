/*
 * Shows and hides a UI panel from a button, and closes it again when the user clicks outside both
 * the panel and that button. The toggle methods branch on isFileMenuOpen and set the flag and the
 * panel's active state. They then either add a GlobalClickListener to the main camera's
 * GameObject, with one of the close handlers as its onGlobalClick callback, or remove the listener
 * found there. Every close handler runs the same pointer test against Input.mousePosition, then
 * hides the panel, clears the flag and removes the listener, so one outside click ends the watch.
 * Several small public methods only write the flag and leave the panel and listener as they are.
 */
using UnityEngine;
using UnityEngine.UI;



    /// <summary>
    /// Belongs on the same GameObject as the toggle Button, because the close handlers find that
    /// Button with GetComponent to exempt clicks on it; with no Button there, no click is exempted.
    /// </summary>
    public class ExpandableMenu : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned and carry a RectTransform: the toggles call SetActive on it with no
        /// null check, while the close handlers do nothing when it is null or inactive.
        /// </summary>
        public GameObject fileMenuPanel; // Reference to the panel to expand
        /// <summary>
        /// Kept apart from the panel's active state, and the toggles branch on this flag alone, so
        /// the flag-only setters below change which branch the next toggle takes without showing or
        /// hiding anything.
        /// </summary>
        public bool isFileMenuOpen = false;

    /// <summary>
    /// Runs as the camera listener's onGlobalClick callback. A click counts as outside only when
    /// the panel exists, is active in the hierarchy, and its rect does not contain the pointer.
    /// RectangleContainsScreenPoint is called without a camera, which fits a Screen Space Overlay
    /// canvas.
    /// </summary>
    private void CloseMenuWhenClickElsewhere()
    {


        // Check if the panel exists and if the user clicked outside this panel
        if (fileMenuPanel != null && fileMenuPanel.activeInHierarchy && !RectTransformUtility.RectangleContainsScreenPoint(
               fileMenuPanel.GetComponent<RectTransform>(),
               Input.mousePosition)) {

            // A click on this object's own Button is left to the Button's onClick toggle; without
            // this return, both this handler and the toggle would act on the same click.
            Button btn = GetComponent<Button>();
            if (btn != null && RectTransformUtility.RectangleContainsScreenPoint(
            btn.GetComponent<RectTransform>(),
             Input.mousePosition))
            {
                return; // Exit the function without executing any code
            }

            // Example: panel open, click outside both rects, so the flag becomes false, the panel
            // hides and the listener is destroyed at the end of the frame, and later clicks stop
            // reaching this handler.
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);



            UnRegisterForGlobalClickListener_Close();
        }
        }

        /// <summary>
        /// Matches every other unregister method: it removes only the first GlobalClickListener
        /// that GetComponent returns, so if repeated register calls added two, one stays on the
        /// camera.
        /// </summary>
        private void DestroyGlobalClickListener_Close()
        {
            GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
            if (clickListener != null)
            {
                Destroy(clickListener);
            }
        }

        /// <summary>
        /// From closed: sets the flag, shows the panel and watches clicks with the _Open_Full
        /// handler. From open: hides the panel and removes the camera listener.
        /// </summary>
        public void TogglePanelSyncWatcher()
    {
         
        if (isFileMenuOpen)
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            UnRegisterForGlobalClickListener_Open_Full();

        }


        else
        {


            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            RegisterForGlobalClickListener_Open_Full();
        }



    }

    /// <summary>
    /// When the flag is set, keeps the panel shown and removes the listener. When it is clear,
    /// hides the panel and adds a _Tools listener, whose activeInHierarchy check makes it do
    /// nothing while the panel stays hidden.
    /// </summary>
    public void ShowPanelSyncWatcher()
    {

        if (isFileMenuOpen)
        {
            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            UnRegisterForGlobalClickListener_Open_Save();

        }


        else
        {


            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            RegisterForGlobalClickListener_Close_Tools();
        }



    }

    /// <summary>
    /// Both branches end with the flag false and the panel hidden; they differ only in removing a
    /// listener or adding one with the _Save handler.
    /// </summary>
    public void ToggleKeepOpenFlag()
    {

        if (isFileMenuOpen)
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            UnRegisterForGlobalClickListener_Open();

        }


        else
        {


            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            RegisterForGlobalClickListener_Open_Save();
        }



    }

    /// <summary>
    /// Opening adds a listener that calls CloseMenuWhenClickElsewhere, and closing destroys the
    /// listener on the camera, so a repeated toggle adds a new listener only while none of its own
    /// is left there.
    /// </summary>
    public void ToggleAndWatchClicks()
    {

        if (isFileMenuOpen)
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            UnRegisterForGlobalClickListener_Open();
        }


        else
        {
            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            RegisterForGlobalClickListener_Open();
        }



    }




    /// <summary>
    /// AddComponent attaches a new listener on each call. Camera.main must find a camera tagged
    /// MainCamera, or this line throws.
    /// </summary>
    private void RegisterForGlobalClickListener_Open()
        {
            GlobalClickListener clickListener = Camera.main.gameObject.AddComponent<GlobalClickListener>();
            // The lambda captures this instance, so the listener keeps calling into this menu
            // until it is destroyed.
            clickListener.onGlobalClick = () => CloseMenuWhenClickElsewhere();
        }


    /// <summary>
    /// When the flag is clear, sets it true but leaves the panel inactive, so the registered
    /// handler's activeInHierarchy check skips every click until something shows the panel.
    /// </summary>
    public void ShowMenuWatchClicks()
    {

        if (isFileMenuOpen)
        {
            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            UnRegisterForGlobalClickListener_Open_Tools();

        }


        else
        {


            isFileMenuOpen = true;
            fileMenuPanel.SetActive(false);
            RegisterForGlobalClickListener_Close();
        }



    }


    private void UnRegisterForGlobalClickListener_Open()
        {
            GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
            if (clickListener != null)
            {
                Destroy(clickListener);
            }
        }

    /// <summary>
    /// Same as RegisterForGlobalClickListener_Open: it adds a fresh listener bound to
    /// CloseMenuWhenClickElsewhere.
    /// </summary>
    private void RegisterForGlobalClickListener_Close()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.AddComponent<GlobalClickListener>();
        clickListener.onGlobalClick = () => CloseMenuWhenClickElsewhere();
    }

    private void UnRegisterForGlobalClickListener_Close()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
        if (clickListener != null)
        {
            Destroy(clickListener);
        }
    }

    /// <summary>
    /// Sets only the flag. For example, calling this while the panel is hidden makes the next
    /// ToggleFileMenu take its closing branch, which hides the panel again and removes any
    /// listener.
    /// </summary>
    public void MarkMenuOpened()
    {
        isFileMenuOpen = true;
    }

    public void MarkMenuClosed()
    {
        isFileMenuOpen = false;
    }

    public void RaiseOpenFlag()
    {
        isFileMenuOpen = true;
    }


    /// <summary>
    /// Same outside-click test as CloseMenuWhenClickElsewhere. The handler variants differ only in
    /// the unregister method they call, and all of those do the same GetComponent-and-Destroy on
    /// the main camera.
    /// </summary>
    private void CloseMenuWhenClickElsewhere_Save()
    {


        // Check if the panel exists and if the user clicked outside this panel
        if (fileMenuPanel != null && fileMenuPanel.activeInHierarchy && !RectTransformUtility.RectangleContainsScreenPoint(
               fileMenuPanel.GetComponent<RectTransform>(),
               Input.mousePosition))
        {

            Button btn = GetComponent<Button>();
            if (btn != null && RectTransformUtility.RectangleContainsScreenPoint(
            btn.GetComponent<RectTransform>(),
             Input.mousePosition))
            {
                return; // Exit the function without executing any code
            }

            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);

            UnRegisterForGlobalClickListener_Open();


        }

    }


    /// <summary>
    /// Adds another listener per call, even if one with the same handler is already on the camera.
    /// </summary>
    private void RegisterForGlobalClickListener_Open_Save()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.AddComponent<GlobalClickListener>();
        clickListener.onGlobalClick = () => CloseMenuWhenClickElsewhere_Save();
    }

    private void UnRegisterForGlobalClickListener_Open_Save()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
        if (clickListener != null)
        {
            Destroy(clickListener);
        }
    }

    /// <summary>
    /// Same handler as RegisterForGlobalClickListener_Open_Save; ToggleFileMenu and
    /// RevealMenuWatchClicks use this one.
    /// </summary>
    private void RegisterForGlobalClickListener_Close_Save()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.AddComponent<GlobalClickListener>();
        clickListener.onGlobalClick = () => CloseMenuWhenClickElsewhere_Save();
    }

    private void UnRegisterForGlobalClickListener_Close_Full()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
        if (clickListener != null)
        {
            Destroy(clickListener);
        }
    }




    /// <summary>
    /// Binds CloseMenuWhenClickElsewhere_Full2. ToggleMenuWithCloseWatch calls it when opening.
    /// </summary>
    private void RegisterForGlobalClickListener_Close_Full()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.AddComponent<GlobalClickListener>();
        clickListener.onGlobalClick = () => CloseMenuWhenClickElsewhere_Full2();
    }

    /// <summary>
    /// Shares the panel, pointer and button tests with the other handlers and removes the camera
    /// listener after hiding the panel.
    /// </summary>
    private void CloseMenuWhenClickElsewhere_Full2()
    {
        // Check if the panel exists and if the user clicked outside this panel
        if (fileMenuPanel != null && fileMenuPanel.activeInHierarchy && !RectTransformUtility.RectangleContainsScreenPoint(
               fileMenuPanel.GetComponent<RectTransform>(),
               Input.mousePosition))
        {

            Button btn = GetComponent<Button>();
            if (btn != null && RectTransformUtility.RectangleContainsScreenPoint(
            btn.GetComponent<RectTransform>(),
             Input.mousePosition))
            {
                return; // Exit the function without executing any code
            }

            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);

            UnRegisterForGlobalClickListener_Close_Full();
        }

    }



    /// <summary>
    /// Used by TogglePanelSyncWatcher and ToggleMenuHideWatch when they open the panel.
    /// </summary>
    private void RegisterForGlobalClickListener_Open_Full()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.AddComponent<GlobalClickListener>();
        clickListener.onGlobalClick = () => CloseMenuWhenClickElsewhere_Open_Full();
    }


    /// <summary>
    /// After an outside click, removes the listener through
    /// UnRegisterForGlobalClickListener_Open_Full, the same call TogglePanelSyncWatcher uses when
    /// it closes.
    /// </summary>
    private void CloseMenuWhenClickElsewhere_Open_Full()
    {


        // Check if the panel exists and if the user clicked outside this panel
        if (fileMenuPanel != null && fileMenuPanel.activeInHierarchy && !RectTransformUtility.RectangleContainsScreenPoint(
               fileMenuPanel.GetComponent<RectTransform>(),
               Input.mousePosition))
        {

            Button btn = GetComponent<Button>();
            if (btn != null && RectTransformUtility.RectangleContainsScreenPoint(
            btn.GetComponent<RectTransform>(),
             Input.mousePosition))
            {
                return; // Exit the function without executing any code
            }

            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);

            UnRegisterForGlobalClickListener_Open_Full();

        }

    }


    /// <summary>
    /// A missing listener is not an error: the null check skips Destroy when the camera has no
    /// GlobalClickListener.
    /// </summary>
    private void UnRegisterForGlobalClickListener_Open_Full()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
        if (clickListener != null)
        {
            Destroy(clickListener);
        }
    }

    private void UnRegisterForGlobalClickListener_Open_Tools()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
        if (clickListener != null)
        {
            Destroy(clickListener);
        }
    }




    /// <summary>
    /// Sets only the flag; like ResetOpenFlag and ClearOpenFlag, it leaves fileMenuPanel and any
    /// camera listener unchanged.
    /// </summary>
    public void LowerOpenFlag()
    {
        isFileMenuOpen = false;
    }

    public void ResetOpenFlag()
    {
        isFileMenuOpen = false;
    }

    public void SetOpenFlagOn()
    {
        isFileMenuOpen = true;
    }



    /// <summary>
    /// Trace: flag false, so the flag becomes true, the panel shows and the _Save handler watches
    /// clicks. A second call finds the flag true, hides the panel and destroys the listener.
    /// </summary>
    public void ToggleFileMenu()
    {
        if (isFileMenuOpen)
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            UnRegisterForGlobalClickListener_Open();

        }


        else
        {
            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            RegisterForGlobalClickListener_Close_Save();
        }



    }

    /// <summary>
    /// Opens with the _Full2 handler. The closing branch removes the camera listener through the
    /// _Tools unregister method, whose body is the same as the others.
    /// </summary>
    public void ToggleMenuWithCloseWatch()
    {
        if (isFileMenuOpen)
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);

            UnRegisterForGlobalClickListener_Open_Tools();

        }


        else
        {
            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            RegisterForGlobalClickListener_Close_Full();
            
        }



    }


    /// <summary>
    /// When the flag is clear, shows the panel but leaves the flag false and adds a _Save listener.
    /// An outside click then hides the panel and keeps the flag false.
    /// </summary>
    public void RevealMenuWatchClicks()
    {
        if (isFileMenuOpen)
        {
            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);

            UnRegisterForGlobalClickListener_Open_Full();

        }


        else
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(true);
            RegisterForGlobalClickListener_Close_Save();
        }



    }




    /// <summary>
    /// Binds CloseMenuWhenClickElsewhere_Tools. ShowPanelSyncWatcher calls it.
    /// </summary>
    private void RegisterForGlobalClickListener_Close_Tools()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.AddComponent<GlobalClickListener>();
        clickListener.onGlobalClick = () => CloseMenuWhenClickElsewhere_Tools();
    }

    private void DestroyGlobalClickListener_Close_Tools()
    {
        GlobalClickListener clickListener = Camera.main.gameObject.GetComponent<GlobalClickListener>();
        if (clickListener != null)
        {
            Destroy(clickListener);
        }
    }

    /// <summary>
    /// Removes its listener through DestroyGlobalClickListener_Close_Tools once the panel is
    /// hidden.
    /// </summary>
    private void CloseMenuWhenClickElsewhere_Tools()
    {


        // Check if the panel exists and if the user clicked outside this panel
        if (fileMenuPanel != null && fileMenuPanel.activeInHierarchy && !RectTransformUtility.RectangleContainsScreenPoint(
               fileMenuPanel.GetComponent<RectTransform>(),
               Input.mousePosition))
        {

            Button btn = GetComponent<Button>();
            if (btn != null && RectTransformUtility.RectangleContainsScreenPoint(
            btn.GetComponent<RectTransform>(),
             Input.mousePosition))
            {
                return; // Exit the function without executing any code
            }

            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);

            DestroyGlobalClickListener_Close_Tools();



        }

    }

    /// <summary>
    /// The closing branch removes whichever listener GetComponent finds, including the _Open_Full
    /// one the opening branch added.
    /// </summary>
    public void ToggleMenuHideWatch()
    {

        if (isFileMenuOpen)
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            DestroyGlobalClickListener_Close();

        }


        else
        {
            


            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            RegisterForGlobalClickListener_Open_Full();
        }



    }


    public void EnableOpenFlag()
    {
        isFileMenuOpen = true;
    }

    public void ClearOpenFlag()
    {
        isFileMenuOpen = false;
    }





    /// <summary>
    /// Same as ToggleMenuHideWatch except that opening binds the _Save handler.
    /// </summary>
    public void ToggleMenuWithHideWatch()
    {

        if (isFileMenuOpen)
        {
            isFileMenuOpen = false;
            fileMenuPanel.SetActive(false);
            DestroyGlobalClickListener_Close();

        }


        else
        {


            isFileMenuOpen = true;
            fileMenuPanel.SetActive(true);
            RegisterForGlobalClickListener_Open_Save();
        }



    }




    /// <summary>
    /// Sets only the flag, as SetOpenFlagOff does; neither one hides the panel or removes a
    /// listener.
    /// </summary>
    public void SetIsFileMenuOpenFalse()
    {
        isFileMenuOpen = false;
    }

    public void SetOpenFlagOff()
    {
        isFileMenuOpen = false;
    }


}
