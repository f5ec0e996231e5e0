/*
 * Builds an in-memory document from the command-line arguments, runs a macro module against it and
 * prints the document's elements before and after. The module goes through Load, Execute and
 * Unload in that order, with Load given a UIDocument wrapping the document.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DeleteStandardMaterials;

namespace RunMacro
{
    //! Does the part of Revit's Macro Manager: opens a document, loads the module, runs its macro, unloads it
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            //! One element per argument, as Kind:Name
            Document document = new Document(args.Select(NewElement).ToArray());

            ThisApplication module = new ThisApplication();
            module.Load(new UIDocument(document));
            Print("Before", document);
            module.Execute();
            Print("After", document);
            module.Unload();
        }

        static Element NewElement(string kindAndName)
        {
            // Splits at the first colon only, so a name may contain colons: "Material:A:B" gives
            // kind "Material" and name "A:B".
            string[] parts = kindAndName.Split(new[] { ':' }, 2);
            if (parts[0] == "Material")
                return new Material(parts[1]);
            if (parts[0] == "AppearanceAssetElement")
                return new AppearanceAssetElement(parts[1]);
            throw new ArgumentException("Expected Material:Name or AppearanceAssetElement:Name, not " + kindAndName);
        }

        static void Print(string title, Document document)
        {
            Console.WriteLine(title + ":");
            // Filtering by Element matches every element, so all of them are listed in document
            // order with ids numbered from 1.
            foreach (Element element in new FilteredElementCollector(document).OfClass(typeof(Element)))
            {
                Console.WriteLine("    " + element.GetType().Name + " " + element.Id + " " + element.Name);
            }
        }
    }
}
