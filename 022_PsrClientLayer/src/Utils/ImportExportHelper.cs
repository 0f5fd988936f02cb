/*
 * Supplies the default data folder under the user's documents folder and a bindable holder for
 * importing a folder structure. LoadData reads an XML file into Document. Every property raises
 * change notification through SetProperty. SetGroupNestingDepth numbers the levels of an
 * organisation unit tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using AlleLio.Language;
using QuaveVia;
using static QuaveVia.FolderStructureBase;
using QuaveVia.PsrService;

namespace PsrClientLayer.Utils;

public static class ImportExportHelper
{
    public static string PasswordSafeFolder => Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "Password Safe and Repository";
}

public class ImportFolderStructureBase : PsrBindableBase
{
    private string _dataPath;
    private Dictionary<string, string> _folderDictionary;
    private XDocument _document;
    private List<FolderStructureOrganisationUnit> _folderStructureOrganisationUnits;

    public string DataPath
    {
        get { return _dataPath; }
        set { SetProperty(ref _dataPath, value); }
    }

    public Dictionary<string, string> FolderDictionary
    {
        get { return _folderDictionary; }
        set { SetProperty(ref _folderDictionary, value); }
    }

    public XDocument Document
    {
        get { return _document; }
        set { SetProperty(ref _document, value); }
    }

    public List<FolderStructureOrganisationUnit> FolderStructureOrganisationUnits
    {
        get { return _folderStructureOrganisationUnits; }
        set { SetProperty(ref _folderStructureOrganisationUnits, value); }
    }

    /// <summary>
    /// A null path returns without changing DataPath or Document. The given encoding is used to
    /// read the file.
    /// </summary>
    public void LoadData(string dataPath, Encoding encoding)
    {
        if (dataPath == null)
            return;

        DataPath = dataPath;

        using (var xmlTextReader = new XmlTextReader(new StreamReader(DataPath, encoding)))
        {
            // Clearing the resolver keeps the reader from fetching external resources referenced
            // by the XML.
            xmlTextReader.XmlResolver = null;
            xmlTextReader.Read();

            Document = XDocument.Load(xmlTextReader);
        }
    }

    /// <summary>
    /// Walks the tree depth first and gives each sub-unit its parent's depth plus one. From a root
    /// at depth 0, its children get 1 and their children get 2. The root's own depth is left as it
    /// is.
    /// </summary>
    public void SetGroupNestingDepth(FolderStructureOrganisationUnit folderStructureOrganisationUnit)
    {
        foreach (var subUnit in folderStructureOrganisationUnit.FolderOrganisationUnits)
        {
            subUnit.NestingDepth = folderStructureOrganisationUnit.NestingDepth + 1;
            SetGroupNestingDepth(subUnit);
        }
    }
}
