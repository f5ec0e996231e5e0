/*
 * Loads the macro module for an in-memory document the way the host does, runs it, and checks the
 * text of the message box it shows and which elements remain. Another test checks that Load and
 * Unload each raise their event once, and not to handlers already removed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace DeleteStandardMaterials.Tests
{
    public class ThisApplicationTests
    {
        //! Loads the module for the document as the host does, runs the macro, presses OK on its message box
        //! and returns the box's text, which Mono keeps in the form's field msgbox_text
        static string Execute(Document document)
        {
            ThisApplication module = new ThisApplication();
            module.Load(new UIDocument(document));
            string shown = null;
            // Execute blocks while its modal message box is open, and that box's message loop
            // still delivers these ticks, so the handler can close it and let Execute return.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shown = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        form.Close();
                    }
                };
                timer.Start();
                module.Execute();
            }
            return shown;
        }

        static string[] Names(Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(Element)).Select(element => element.Name).ToArray();
        }

        [Fact]
        public void ExecuteDeletesOnlyMaterialsAndAssetsNamedStandard()
        {
            Document document = new Document(new Material("Standard"), new Material("Concrete"), new AppearanceAssetElement("Standard"), new AppearanceAssetElement("Glass"));
            // One Material and one AppearanceAssetElement are named exactly "Standard", so the box
            // should read 2 and Concrete and Glass should remain in order.
            Assert.Equal("2", Execute(document));
            Assert.Equal(new[] { "Concrete", "Glass" }, Names(document));
        }

        [Fact]
        public void ExecuteWithNothingNamedStandardDeletesNothing()
        {
            // These names differ from "Standard" only in case, so the match must be case-sensitive
            // for nothing to be deleted.
            Document document = new Document(new Material("standard"), new AppearanceAssetElement("standard"));
            Assert.Equal("0", Execute(document));
            Assert.Equal(new[] { "standard", "standard" }, Names(document));
        }

        [Fact]
        public void LoadAndUnloadRaiseStartupAndShutdownOnceToHandlersNotRemoved()
        {
            ThisApplication module = new ThisApplication();
            int started = 0, shutDown = 0;
            EventHandler removed = (sender, e) => throw new InvalidOperationException("A removed handler ran");
            module.Startup += (sender, e) => started++;
            module.Startup += removed;
            // If removing this handler did not detach it, its exception would fail the test when
            // Load raises Startup.
            module.Startup -= removed;
            module.Shutdown += (sender, e) => shutDown++;
            module.Shutdown += removed;
            module.Shutdown -= removed;

            module.Load(new UIDocument(new Document()));
            Assert.Equal((1, 0), (started, shutDown));
            module.Unload();
            Assert.Equal((1, 1), (started, shutDown));
        }
    }
}
