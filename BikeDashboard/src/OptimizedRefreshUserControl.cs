/*
 * A base user control that switches between shown and hidden states and gives its subclasses hooks
 * for each change. Setting Activated to true brings the control to the front and then calls
 * Activate. Setting it to false calls Deactivate. Setting the value it already holds does nothing.
 * InitClick routes clicks on the control's child controls to the MenuCall event, except for the
 * controls passed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BikeDashboard
{
    public class OptimizedRefreshUserControl : UserControl
    {
        private bool activated = false;
        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                // Each branch runs only on a real change, so a repeated true or false never calls
                // Activate or Deactivate twice in a row.
                if (!activated)//not activated
                    if (value)//value now true 
                    {
                        base.BringToFront();
                        // Set before Activate runs, so an override that draws only while
                        // Activated (PocketMapControl.Repaint) draws on activation.
                        activated = value;
                        Activate();
                    }
                if (activated)//activated
                    if (!value)//value now false 
                    {
                        // Deactivate runs while Activated still reads true; the flag is cleared
                        // only afterwards.
                        Deactivate();
                        activated = value;
                    }
            }
        }

        protected virtual void Activate() { }
        protected virtual void Deactivate() { }

        EventHandler onMenuCall;
        public event EventHandler MenuCall
        {
            add
            {
                onMenuCall += value;
            }
            remove
            {
                onMenuCall -= value;
            }
        }

        /// <summary>
        /// The clicked child is passed on as sender, so MenuCall subscribers can tell which control
        /// was tapped.
        /// </summary>
        protected void control_Click(object sender, EventArgs e)
        {
            if (onMenuCall != null)
                onMenuCall(sender,e);
        }

        /// <summary>
        /// Only the controls directly in Controls are wired, not controls nested inside them, so
        /// call this after InitializeComponent has added them. Each call adds the handler again, so
        /// calling it twice raises MenuCall twice per click.
        /// </summary>
        protected void InitClick(params System.Windows.Forms.Control[] controlsNotToClickHandle)
        {
                List<Control> lControlsToExclude=new List<Control>();
                lControlsToExclude.AddRange(controlsNotToClickHandle);
                foreach (Control control in base.Controls)
                {
                    if (!lControlsToExclude.Contains(control))
                        control.Click += new EventHandler(control_Click);
                }
        }
    }
}
