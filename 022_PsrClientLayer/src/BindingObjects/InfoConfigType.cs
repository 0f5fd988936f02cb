namespace PsrClientLayer.BindingObjects
{
    public enum InfoConfigType
    {
        /// <summary>
        /// Field fills the template from additional or item fields, Function runs a computation,
        /// StaticText shows fixed text.
        /// </summary>
        Field,          //unser template wird mittels additional fields oder item fields mit leben gefüllt
        Function,       //eine mehr oder weniger komplexe funktion
        StaticText,     //statischer Text in der Informationsleiste z.B. Modus: Passwordlogin möglich
    }
}
