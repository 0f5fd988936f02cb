using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace PelreTec.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class CheckPolicyAddToOmContainerItem : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CheckPolicyAddToOmContainerItem));

        string IMigrationMetadata.Id
        {
            get { return "201702091552264_CheckPolicyAddToOmContainerItem"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
