using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Macros;

namespace DeleteStandardMaterials
{
    //! Macro to Delete Standard Materials in Project
    [AddInId("B666D44E-5980-4B31-B3CE-D0DD2F61B271")]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public sealed class ThisApplication : Autodesk.Revit.UI.Macros.ApplicationEntryPoint
    {
        void Module_Startup(object sender, EventArgs e)
        {
        }

        void Module_Shutdown(object sender, EventArgs e)
        {
        }

        #region Revit Macros generated code
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(Module_Startup);
            this.Shutdown += new System.EventHandler(Module_Shutdown);
        }
        #endregion

        public void Execute()
        {
            //! Get current document
            Document curDoc = this.ActiveUIDocument.Document;

            //! Collect standard material and appearances
            ICollection<ElementId> materialIds = new Collection<ElementId>();
            foreach (Material material in new FilteredElementCollector(curDoc).OfClass(typeof(Material)))
            {
                // The match is exact and case-sensitive, so a material named "standard" or
                // "Standard 2" is kept.
                if (material.Name == "Standard")
                    materialIds.Add(material.Id);
            }
            // Appearance asset ids go into the same collection as material ids so that one Delete
            // call removes both kinds.
            foreach (AppearanceAssetElement assetElem in new FilteredElementCollector(curDoc).OfClass(typeof(AppearanceAssetElement)))
            {
                if (assetElem.Name == "Standard")
                    materialIds.Add(assetElem.Id);
            }

            // The count is shown before deletion, including when it is zero. Closing the box does
            // not cancel anything, and the deletion always follows.
            System.Windows.Forms.MessageBox.Show(materialIds.Count().ToString());

            // TransactionMode.Manual means the macro must open its own transaction, because Revit
            // rejects document changes made outside one. If Delete throws, Commit is skipped and
            // disposing the started transaction rolls the deletion back.
            using (Transaction transaction = new Transaction(curDoc, "Delete Standard Materials"))
            {
                transaction.Start();

                //! Delete standard materials and appearances
                curDoc.Delete(materialIds);

                transaction.Commit();
            }
        }

        #region Startup
        /// <summary>
        /// The private event handler for ObjectBase objects.
        /// </summary>
        private EventHandler _ThisApplicationStartup;
        /// <summary>
        /// A public event which can be used to execute code
        /// after the runtime environment has been initialized.
        /// </summary>
        public event EventHandler Startup
        {
            add
            {
                EventHandler handler = _ThisApplicationStartup;
                EventHandler previous;
                do
                {
                    previous = handler;
                    // Delegates are immutable, so Combine builds a new one. The swap succeeds only
                    // if the field still holds the value read, and otherwise retries, so
                    // concurrent subscriptions are not lost.
                    handler = System.Threading.Interlocked.CompareExchange(ref _ThisApplicationStartup, (System.EventHandler)System.Delegate.Combine(previous, value), previous);
                } while (handler != previous);
            }
            remove
            {
                EventHandler handler = _ThisApplicationStartup;
                EventHandler previous;
                do
                {
                    previous = handler;
                    // This uses the same retry loop as add. Removing a handler that was never
                    // added leaves the field unchanged.
                    handler = System.Threading.Interlocked.CompareExchange(ref _ThisApplicationStartup, (System.EventHandler)System.Delegate.Remove(previous, value), previous);
                } while (handler != previous);
            }
        }

        /// <summary>
        /// This function is executed after the application has been initialized.
        /// </summary>
        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void OnStartup()
        {
        }

        /// <summary>
        /// The order matters here. InternalStartup subscribes Module_Startup before the event is
        /// raised, so it runs in this same call.
        /// </summary>
        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            // initialization (calls error handler if needed)
            base.FinishInitialization();

            // app specific startup
            OnStartup();

            // generated startup
            InternalStartup();

            // after initialization, trigger event
            if (_ThisApplicationStartup != null)
                _ThisApplicationStartup.Invoke(this, System.EventArgs.Empty);
        }
        #endregion

        #region Shutdown
        /// <summary>
        /// The private event handler for ShutdownApplication objects.
        /// </summary>
        private EventHandler _ThisApplicationShutdown;
        /// <summary>
        /// A public event which can be used to execute code
        /// before the runtime environment has been terminated.
        /// </summary>
        public event EventHandler Shutdown
        {
            add
            {
                EventHandler handler = _ThisApplicationShutdown;
                EventHandler previous;
                do
                {
                    previous = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref _ThisApplicationShutdown, (System.EventHandler)System.Delegate.Combine(previous, value), previous);
                } while (handler != previous);
            }
            remove
            {
                EventHandler handler = _ThisApplicationShutdown;
                EventHandler previous;
                do
                {
                    previous = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref _ThisApplicationShutdown, (System.EventHandler)System.Delegate.Remove(previous, value), previous);
                } while (handler != previous);
            }
        }

        /// <summary>
        /// Subscribers run before base.OnShutdown, while the base state is still intact.
        /// </summary>
        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            // calls error handler if needed
            if (_ThisApplicationShutdown != null)
                _ThisApplicationShutdown.Invoke(this, System.EventArgs.Empty);

            // other shutdown from base class
            base.OnShutdown();
        }
        #endregion

        #region Cookies and Command Helpers
        /// <summary>
        /// PrimaryCookie is used to distinguish one host from another, even in the same assembly.
        /// </summary>
        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override string PrimaryCookie
        {
            get
            {
                return "ThisApplication";
            }
        }
        #endregion

    }
}
