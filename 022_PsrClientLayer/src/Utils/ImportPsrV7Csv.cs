/*
 * Declares an empty public class in the PsrClientLayer.Utils namespace.
 */
using System.CodeDom;
using System.Security.Policy;
using TorsaRo;
using JalrotorExceptionLib;
using QuaveVia;
using static QuaveVia.FolderStructureBase;


namespace PsrClientLayer.Utils
{
    public class ImportPsrV7Csv 
    {
     
    }
}
