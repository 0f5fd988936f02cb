/*
 * Maps document history field identifiers to display text. The abstract base holds three fixed
 * identifier constants, and the derived class compares an incoming id against each of them and
 * returns the matching resource string, or the id itself when none matches.
 */
using PrisaRio;
using TelneNia.BindingObjects;
using TelneNia.Handler;
using PelreTec.Structure;
using AlleLio.Language;
using System.Windows.Media;

namespace TelneNia.Model
{
    public abstract class ContainerHistoryModel
    {
        public const string GuidNameFieldName = "dbb7984c-5d9d-4e53-bf6e-dfcf1286898b";

        public const string GuidDescriptionFieldName = "c99ce41d-f949-4d1b-8bb6-7e29df7873d8";

        public const string GuidSizeFieldName = "a768e808-2ba7-40e0-bba5-cf35c5d53950";

        private readonly Color[] _compareColors =
        {
            Colors.Green,
            Colors.Coral,
            Colors.Gold
        };
    }

    #region DocumentHistoryModel

    public class DocumentHistoryModel : ContainerHistoryModel
    {
        #region Public methods

        /// <summary>
        /// Uses ordinal string equality, so an id that differs only in letter case falls through
        /// and is returned unchanged. A null id matches none of the constants, so null is returned.
        /// </summary>
        public static string GetDocumentHistoryItemResource(string id)
        {
            if (id == GuidNameFieldName)
            {
                return HistoryViewResource.DocumentName;
            }

            if (id == GuidDescriptionFieldName)
            {
                return HistoryViewResource.DocumentDescription;
            }

            if (id == GuidSizeFieldName)
            {
                return HistoryViewResource.DocumentSize;
            }

            return id;
        }

        #endregion
    }

    #endregion
}
