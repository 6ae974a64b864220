/*
 * User control for one interrupt that forwards change notifications to subscribers of OnChanged
 * and answers value lookups, reporting every non-help key to the form as unknown.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace AvrWiz {
    public partial class IRQControl : UserControl {
        private MainForm form;

        public IRQControl(MainForm form)
        {
            this.form = form;

            InitializeComponent();
        }

        public string GetString(string what)
        {
            // Help queries return an empty string; any other key is cut at its first colon and
            // reported as unknown.
            if ( what.StartsWith("?") )
            {
                int ind = what.IndexOf(':');
                if ( ind > 0)
                    what = what.Substring(ind+1);
                return "";
            }
            int i = what.IndexOf(':');
            if ( i >= 0 )
            {
                what = what.Substring(0, i);
            }
            string e = "unknown irq value '"+what+"'";
            form.printError(e);
            return "";
        }


        public void setValue(string item, object value)
        {
            switch ( item )
            {
            }
        }

        List<int> prescalerValues = new List<int>();

        EventHandler  d;
        public event EventHandler OnChanged
        {
            add
            {
                lock (this) { this.d += value; }
            }
            remove
            {
                lock (this) { this.d -= value; }
            }
        }

        bool inChange;

        /// <summary>
        /// inChange blocks re-entry, so a handler that calls onChanged again is ignored; handler
        /// exceptions are caught so the flag is always cleared.
        /// </summary>
        public void onChanged(object sender, EventArgs e, bool timeChanged)
        {
            if ( inChange )
                return;
            inChange = true;
            try
            {
                if ( d != null)
                    d(sender, e);
            }
            catch (Exception) { }
            inChange = false;
        }
    }
}
