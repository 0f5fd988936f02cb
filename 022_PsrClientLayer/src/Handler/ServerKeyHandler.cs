/*
 * Grants server keys access to data items. It records a right entry for the key, and where the
 * data carries a key, it also stores that key re-encrypted for the server key. The path is: read
 * the data's rights, decrypt them with the current user's key, encrypt the result with the server
 * key's public key, then add or update the right entry and store the encrypted key on it. The
 * container variants apply the single-item method to the container first and then to each item.
 * Deletion removes only the right entry.
 */
using TorsaRo;
using JalrotorExceptionLib;
using AlleRo;
using PsrKeyLib;
using PsrMaintenanceServiceLayer;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Linq;

namespace PsrClientLayer.Handler
{
    internal class ServerKeyHandler : HandlerBase
    {
        /// <summary>
        /// The eight flags a master key receives on any data other than an organisation unit group.
        /// </summary>
        private const Rights MasterKeyAllRights = Rights.RightRead | Rights.RightWrite | Rights.RightDelete | Rights.RightRight | Rights.RightMove | Rights.RightExport | Rights.RightPrint | Rights.RightAppend;
        /// <summary>
        /// The add, lookup and remove calls for server keys all use this value, so a deletion finds
        /// exactly what an addition created.
        /// </summary>
        private Rights _serverKeyRights = Rights.RightRead | Rights.RightRead;

        public ServerKeyHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        public void AddDataRightForMasterKey(JalrotorData data, JalrotorServerKey serverKey)
        {
            if (serverKey == null)
            {
                throw new JalrotorException("ServerKey missing!", JalrotorExceptionCode.Argument);
            }

            if (serverKey.PublicKey == null)
            {
                throw new JalrotorException("ServerKey PublicKey missing!", JalrotorExceptionCode.EncryptionFailed);
            }

            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // A null list and an empty list are both rejected here, so a master key is never given
            // a right without a key.
            var dataRight = Connection.RightOperations.GetLegitimateDataRights(data.Id, false, false)?.ToList();
            if (dataRight == null || dataRight.Count == 0)
            {
                throw new JalrotorExceptionRight("AddDataRightForMasterKey: No dataRights for '" + data.DataName() + "'.",
                    JalrotorExceptionCode.NoDataRights);
            }

            var decryptedDataRight = Connection.CurrentUserKey.DecryptDataRight(dataRight);
            if (decryptedDataRight == null)
            {
                throw new JalrotorExceptionRight("AddDataRightForMasterKey: The rightkey for '" + data.DataName() + "' is missing.",
                    JalrotorExceptionCode.DataRightKeyMissing);
            }

            var encryptedWithPublicKey = JalrotorEncryption.EncryptWithPublicKey(serverKey.PublicKey, decryptedDataRight);
            if (encryptedWithPublicKey == null)
            {
                throw new JalrotorExceptionRight("AddDataRightForMasterKey: No Data Right", JalrotorExceptionCode.DataLegalMissing);
            }

            // Organisation unit groups get DataRightModel.AllRights plus Append, while all other
            // data gets MasterKeyAllRights.
            var masterKeyRight = data is JalrotorOrganisationUnitGroup ? Models.DataRightModel.AllRights | Rights.RightAppend : MasterKeyAllRights;
            // The right entry for this data and server-key pair is created first, and the key
            // update that follows addresses that same pair.
            Connection.RightOperations.AddLegitimateDataRight(data.Id, serverKey.Id, masterKeyRight);
            Connection.RightOperations.UpdateLegitimateDataRightKey(data.Id, serverKey.Id, encryptedWithPublicKey);
        }

        public void AddDataRightForServerKey(JalrotorData data, JalrotorServerKey serverKey)
        {
            if (serverKey?.PublicKey == null || data == null)
            {
                throw new NullReferenceException();
            }

            // Adds the right entry if none exists, otherwise overwrites it, so repeated calls do
            // not create duplicates.
            if (Connection.RightOperations.GetLegitimateDataRight(data.Id, serverKey.Id, _serverKeyRights) == null)
            {
                Connection.RightOperations.AddLegitimateDataRight(data.Id, serverKey.Id, _serverKeyRights);
            }
            else
            {
                Connection.RightOperations.UpdateLegitimateDataRight(data.Id, serverKey.Id, _serverKeyRights);
            }

            // Only encrypted container items and organisation unit users get a re-encrypted key.
            // All other data receives the right entry alone and the method returns.
            bool isContainerPw = data is JalrotorContainerItem pw && pw.IsEncrypted(); // check if psw item is encrypted
            bool isOus = data is JalrotorOrganisationUnitUser;
            if (isContainerPw == false && isOus == false)
            {
                return;
            }

            // Only a null list is rejected here; an empty list goes on to DecryptDataRight.
            var dataRight = Connection.RightOperations.GetLegitimateDataRights(data.Id, false, false)?.ToList();
            if (dataRight == null)
            {
                throw new JalrotorExceptionRight("AddDataRightForServerKey: No Data Right", JalrotorExceptionCode.DataLegalMissing);
            }

            var decryptedDataRight = Connection.CurrentUserKey.DecryptDataRight(dataRight);
            if (decryptedDataRight == null)
            {
                throw new JalrotorExceptionRight("AddDataRightForServerKey: No Data Right", JalrotorExceptionCode.DataLegalMissing);
            }

            var encryptedWithPublicKey = JalrotorEncryption.EncryptWithPublicKey(serverKey.PublicKey, decryptedDataRight);
            if (encryptedWithPublicKey == null)
            {
                throw new JalrotorExceptionRight("AddDataRightForServerKey: No Data Right", JalrotorExceptionCode.DataLegalMissing);
            }

            Connection.RightOperations.UpdateLegitimateDataRightKey(data.Id, serverKey.Id, encryptedWithPublicKey);
        }

        public void AddContainerDataRightForServerKey(JalrotorContainer container, JalrotorServerKey serverKey)
        {
            AddDataRightForServerKey(container, serverKey);
            // Items are processed one after another, so an exception on one item stops the rest,
            // while grants already made stay in place.
            container.Items.ForEach(i => AddDataRightForServerKey(i, serverKey));
        }

        public void DeleteContainerDataRightForServerKey(JalrotorContainer container, JalrotorServerKey serverKey)
        {
            DeleteDataRightForServerKey(container, serverKey);
            // Deletes in the same order as the add. An item without a right entry throws and
            // leaves the remaining items untouched.
            container.Items.ForEach(i => DeleteDataRightForServerKey(i, serverKey));
        }

        public void DeleteDataRightForServerKey(JalrotorData data, JalrotorServerKey serverKey)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (serverKey?.PublicKey == null)
            {
                throw new ArgumentNullException();
            }

            // Deleting a right that does not exist is an error rather than a silent no-op.
            if (Connection.RightOperations.GetLegitimateDataRight(data.Id, serverKey.Id, _serverKeyRights) == null)
            {
                throw new JalrotorExceptionRight("DeleteDataRightForServerKey: No Data Right", JalrotorExceptionCode.DataLegalMissing);
            }

            Connection.RightOperations.RemoveLegitimateDataRight(data.Id, serverKey.Id, _serverKeyRights);
        }

        public JalrotorServerKey CreateServerKey(string keyName, ServerKeyType? keyType = null)
        {
            // A null keyType is passed through as is to the server-key operations.
            return Connection.ServerKeyOperations.CreateServerKey(keyName, keyType);
        }

        public void DeleteServerKey(System.Guid keyId)
        {
            Connection.ServerKeyOperations.DeleteServerKey(keyId);
        }

        public JalrotorServerKey GetServerKey(Guid id)
        {
            return Connection.ServerKeyOperations.GetServerKey(id);
        }
    }
}
