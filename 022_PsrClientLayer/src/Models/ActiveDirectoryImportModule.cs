/*
 * Target of an Active Directory import: organisation units, roles or preview.
 */
namespace PsrClientLayer.Models
{
    public enum ActiveDirectoryImportModule
    {
        OrganisationUnitModule,
        RoleModule,
        Preview
    }
}
