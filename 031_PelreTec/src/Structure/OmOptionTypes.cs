/*
 * Kinds of value an option holds, from strings and dates to files, folders and passwords.
 */
namespace PelreTec.Structure {
    public enum OmOptionTypes {
        OmOptionString,
        OmOptionDateTime,
        OmOptionBoolean,
        OmOptionList,
        OmOptionFile,
        OmOptionFolder,
        OmOptionTime,
        OmOptionInteger,
        OmOptionDouble,
        OmOptionPassword,
        OmOptionIntegerExt,
        OmOptionDoubleExt,
    }
}
