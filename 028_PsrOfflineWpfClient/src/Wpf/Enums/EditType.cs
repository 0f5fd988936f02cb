namespace PsrOfflineWpfClient.Wpf.Enums
{
    /// <summary>
    /// Field editor kinds; the file's own comments name the merge control used for each kind.
    /// </summary>
    public enum EditType
    {
        EditTypeString, // Nimmt einfachen Text auf (PsrOmMergeString)
        EditTypeDateTime, // Nimmt Datum und Zeit auf (PsrOmMergeDateTime)
        EditTypeTime, // Nimmt Zeitangabe auf (PsrOmMergeTime)
        EditTypeFilePath, // Nimmt Datei- und Ordnerpfad auf (PsrOmMergeToolFileName) 
        EditTypeFolderPath, // Nimmt Ordnerpfad auf (PsrOmMergeFolderPath)
        EditTypeBool, // Nimmt true/false auf (PsrOmMergeButtonEdit)
        EditTypeInteger, // Nimmt Zahlen auf. Es ist keine Konvertierung in Gleitkommazahlen erlaubt. (PsrOmMergeInteger)
        EditTypeMemo, // Nimmt Mehrzeilige Texte auf. (PsrOmMergeTextEdit)
        EditTypeDateSpan // Nimmt einen Zeitpunkt und eine Bezugsgröße auf, z.B. 1,Tage (PsrOmMergeDateSpan)
    }
}
