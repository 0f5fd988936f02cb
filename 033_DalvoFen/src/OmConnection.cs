/*
 * Wraps a database connection from OmDatabase and exposes one operations object per area, each
 * built with this wrapper. Instances come only from CreateConnection, which opens the base
 * connection and then wires up the operations; the private constructor alone leaves every
 * operation property null. User, key, database name and ODBC string are read straight from the
 * base connection, and an implicit conversion hands that base connection to code typed against it.
 */
using ElnoTra;
using PelreTec.Structure;
using DalvoFen.ServiceOperations;

namespace DalvoFen;

public class OmConnection
{
    private readonly OmConnectionBase _baseConnection;

    private OmConnection(OmConnectionBase connectionBase)
    {
        _baseConnection = connectionBase;
    }

    public OmApplicationOperations ApplicationOperations { get; private set; }

    public OmBindingOperations BindingOperations { get; private set; }
    public OmContainerOperations ContainerOperations { get; private set; }

    public OmOrganisationUnitUser User => _baseConnection.User;

    public OmUserKey UserKey => _baseConnection.UserKeys;

    public string DatabaseName => _baseConnection.DatabaseName;

    public string OdbcConnectionString => _baseConnection.OdbcConnectionString;

    public OmOptionOperations OptionOperations { get; private set; }

    public OmOuOperations OrganisationOperations { get; private set; }

    public OmPolicyOperations PolicyOperations { get; private set; }

    public OmRightOperations RightOperations { get; private set; }

    public OmTagOperations TagOperations { get; private set; }

    public OmRoleOperations RoleOperations { get; private set; }



    /// <summary>
    /// Returns the wrapped base connection itself; a null OmConnection throws here because the
    /// field is read directly.
    /// </summary>
    public static implicit operator OmConnectionBase(OmConnection c)
    {
        return c._baseConnection;
    }

    public static OmConnection CreateConnection(string connectionString, string dbDirectory, OmOrganisationUnitUser user, OmUserKey userKey)
    {
        // user is passed by ref, so the call may replace the local copy, but the caller's own
        // variable is untouched because the parameter is by value.
        OmConnection operationService = new OmConnection(OmDatabase.GetConnection(connectionString, dbDirectory, ref user, userKey, false, true));
        // Must follow construction, since each operations object receives this instance and builds
        // its manager from it.
        operationService.InitializeOperations();
        return operationService;
    }

    private void InitializeOperations()
    {
        ApplicationOperations = new OmApplicationOperations(this);
        BindingOperations = new OmBindingOperations(this);
        ContainerOperations = new OmContainerOperations(this);
        OptionOperations = new OmOptionOperations(this);
        OrganisationOperations = new OmOuOperations(this);
        PolicyOperations = new OmPolicyOperations(this);
        RightOperations = new OmRightOperations(this);
        TagOperations = new OmTagOperations(this);
        RoleOperations = new OmRoleOperations(this);
    }
}
