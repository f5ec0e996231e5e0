//! Stand-in for Autodesk Revit's API, which no registry serves and which can't run here.
//! It holds only what the macro, its start and its tests call: a document kept in memory,
//! its elements, collectors, transactions, and the host's calls that load and unload a macro module.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
        }
    }
}

namespace Autodesk.Revit.DB.Macros
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInIdAttribute : Attribute
    {
        public AddInIdAttribute(string addInId)
        {
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        private readonly int value;

        internal ElementId(int value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public class Element
    {
        protected Element(string name)
        {
            Name = name;
        }

        public ElementId Id { get; internal set; }

        public string Name { get; }
    }

    public class Material : Element
    {
        public Material(string name) : base(name)
        {
        }
    }

    public class AppearanceAssetElement : Element
    {
        public AppearanceAssetElement(string name) : base(name)
        {
        }
    }

    //! A document holding its elements in memory, numbered from 1 in the order given
    public class Document
    {
        internal readonly List<Element> Elements = new List<Element>();
        internal bool TransactionStarted;

        public Document(params Element[] elements)
        {
            foreach (Element element in elements)
            {
                element.Id = new ElementId(Elements.Count + 1);
                Elements.Add(element);
            }
        }

        //! Removes the elements with these ids and returns the ids removed; only inside a started transaction
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            if (!TransactionStarted)
                throw new InvalidOperationException("Modifying the document needs a started transaction.");
            List<Element> deleted = Elements.Where(element => elementIds.Contains(element.Id)).ToList();
            Elements.RemoveAll(deleted.Contains);
            return deleted.Select(element => element.Id).ToList();
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private Type type = typeof(Element);

        public FilteredElementCollector(Document document)
        {
            this.document = document;
        }

        public FilteredElementCollector OfClass(Type type)
        {
            this.type = type;
            return this;
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return document.Elements.Where(type.IsInstanceOfType).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Transaction : IDisposable
    {
        private readonly Document document;

        public Transaction(Document document, string name)
        {
            this.document = document;
        }

        /// <summary>
        /// This stub returns nothing and allows a second Start. Revit's Start returns a
        /// TransactionStatus and fails while another transaction is open.
        /// </summary>
        public void Start()
        {
            document.TransactionStarted = true;
        }

        public void Commit()
        {
            document.TransactionStarted = false;
        }

        /// <summary>
        /// This stub only clears the flag, so deletions made before it stay. Revit rolls back a
        /// started transaction that is disposed without Commit.
        /// </summary>
        public void Dispose()
        {
            document.TransactionStarted = false;
        }
    }
}

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Autodesk.Revit.DB.Document document)
        {
            Document = document;
        }

        public Autodesk.Revit.DB.Document Document { get; }
    }
}

namespace Autodesk.Revit.UI.Macros
{
    //! Base of an application macro module, which the host loads and unloads
    public abstract class ApplicationEntryPoint
    {
        public UIDocument ActiveUIDocument { get; private set; }

        protected abstract string PrimaryCookie { get; }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        //! Host's call: loads the module for a document
        public void Load(UIDocument document)
        {
            ActiveUIDocument = document;
            FinishInitialization();
        }

        //! Host's call: unloads the module
        public void Unload()
        {
            OnShutdown();
        }
    }
}
