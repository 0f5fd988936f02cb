/*
 * Creates, updates and finds document containers, and uploads a document's local file to the
 * server. AddDocument stores the container through the session's ContainerHandler, encrypts the
 * container's right keys, and then runs any right templates through an InheritanceModel. Errors
 * from that inheritance go to the callback given to AddDocument. TransferPhysicalDocumentToServer
 * encrypts the local file into a temporary copy, uploads it through the session's FileHandler
 * while updating progress and remaining time on the binding, and always deletes the copy
 * afterwards. InitializeHandlerLinks must run before AddDocument or UpdateDocument, because it
 * sets the container handler they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using TorsaRo.RSA;
using AlleRo;
using Newtonsoft.Json;
using PsrClientLib;
using AlleLio.Language;

namespace PsrClientLayer.Handler
{
    internal class DocumentHandler : HandlerBase
    {
        /// <summary>
        /// Set only by InitializeHandlerLinks; stays null until then.
        /// </summary>
        private ContainerHandler _containerHandler;

        /// <summary>
        /// Replaced on every AddDocument call, so inheritance errors go to the callback of the most
        /// recent call.
        /// </summary>
        private Action<Exception> _inheritanceExceptionOccurred;

        public DocumentHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
        }

        /// <summary>
        /// Does nothing without a parent, a right list or a document; a null template group becomes
        /// Guid.Empty. Each container the inheritance reports has the right keys of this same
        /// document encrypted with privateKey.
        /// </summary>
        private void UseRightTemplate(JalrotorContainer document, Guid parentId, List<JalrotorDataRightTemplate> rightList, Guid? templateGroupId, byte[] privateKey)
        {
            if (parentId == Guid.Empty || rightList == null || document == null)
            {
                return;
            }

            var inheritance = new InheritanceModel(rightList, document, containerId =>
            {
                using (var rightHandler = new GenericRightHandler(SessionId, Connection, document))
                {
                    rightHandler.EncryptRightKeys(privateKey, CurrentSession.ApplicationType == ApplicationType.Asp);
                }
            })
            {
                ParentId = parentId,
                TemplateGroupId = templateGroupId ?? Guid.Empty
            };
            // The handler is subscribed before Start so that errors raised while starting are
            // forwarded too.
            inheritance.InheritanceErrorOccurred += InheritanceErrorOccurred;
            inheritance.Start();
        }

        private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
        {
            _inheritanceExceptionOccurred?.Invoke(args.Exception);
        }

        /// <summary>
        /// Saves documents, links right templates, if given, to the document and applies the rights afterwards.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parentOrganisationUnitId">Id of the organisation unit in which the document is to be saved.</param>
        /// <param name="rsa"></param>
        /// <param name="rightList">Contains all new rights to be added to the document.</param>
        /// <param name="templateGroupId">Will be used to detect inheritance source if the same data is added through different right templates.</param>
        /// <param name="inheritanceExceptionOccurred"></param>
        /// <returns></returns>
        public ContainerBinding AddDocument(ContainerBinding document, Guid parentOrganisationUnitId, JalrotorRsa rsa, List<JalrotorDataRightTemplate> rightList, Guid? templateGroupId, Action<Exception> inheritanceExceptionOccurred = null)
        {
            // Returns the binding unchanged when there is no container or no target unit, without
            // storing anything.
            if (document?.Container == null || parentOrganisationUnitId == Guid.Empty) return document;
            _inheritanceExceptionOccurred = inheritanceExceptionOccurred;
            document.Container.PublicKey = rsa.PublicKey;
            // The container's item list is rebuilt from the bindings, so items edited in the
            // binding are the ones sent.
            document.Container.Items = document.ContainerItems.Select(i => i.ContainerItem).ToList();
            document.Container.TimeStamp = DateTime.Now;
            // The returned container replaces the local one, so the right-key and template steps
            // below work on the stored version.
            document.Container = _containerHandler.AddContainer(document.Container, parentOrganisationUnitId);

            // If the template was added right when creating the document, the parent rights have to be changed again.
            document = SaveDocumentDataRights(document, rsa);

            // Runs after the keys are encrypted; the private key from the same rsa pair is passed
            // for the template containers.
            UseRightTemplate(document.Container, parentOrganisationUnitId, rightList, templateGroupId, rsa.PrivateKey);
            document.SetContainer(document.Container);

            return document;
        }

        /// <summary>
        /// Returns the same binding it receives; only the container's right keys change.
        /// </summary>
        private ContainerBinding SaveDocumentDataRights(ContainerBinding document, JalrotorRsa rsa)
        {
            using (var rightHandler = new GenericRightHandler(SessionId, Connection, document.Container))
            {
                rightHandler.EncryptRightKeys(rsa.PrivateKey, CurrentSession.ApplicationType == ApplicationType.Asp);
            }

            return document;
        }

        public override void InitializeHandlerLinks()
        {
            base.InitializeHandlerLinks();
            // Every method that calls _containerHandler depends on this link.
            _containerHandler = HandlerManager.GetSession(SessionId).ContainerHandler;
        }

        /// <summary>
        /// Returns null when the lookup of bindings returns null, and an empty list when none
        /// resolve. Bindings whose DataId yields no container are skipped.
        /// </summary>
        public List<JalrotorContainer> GetLinkedDocuments(Guid dataId)
        {
            var session = HandlerManager.GetSession(SessionId);
            var dataBindings = session.DataBindingHandler.GetDataBindingByParent(dataId, JalrotorEntityObjectType.EntityObjectTypeDocument);
            if (dataBindings == null) return null;

            var resultContainers = new List<JalrotorContainer>();

            foreach (var container in dataBindings.Select(dataBinding => session.ContainerHandler.GetContainer(dataBinding.DataId)).Where(container => container != null))
            {
                resultContainers.Add(container);
            }

            return resultContainers;
        }

        public void TransferPhysicalDocumentToServer(DocumentFileBinding documentBinding, Action finished = null)
        {
            // These cases return silently. The checks below throw instead, because they mean the
            // binding is not in a usable state.
            if ((documentBinding.FileHandle == Guid.Empty) || documentBinding.IsFileSizeTooLarge || documentBinding.IsExtensionDisallowed || documentBinding.FileRsa == null) return;

            if (!System.IO.File.Exists(documentBinding.LocalFileName)) throw new Exception("TransferPhysicalDocumentToServer: File Not Found");
            if (documentBinding.Container == null) throw new Exception("TransferPhysicalDocumentToServer: No Container");
            if (documentBinding.Container.ContainerType != JalrotorContainerType.ContainerDocument) throw new Exception("TransferPhysicalDocumentToServer: Wrong Container Type");

            if (documentBinding.FileRsa.PublicKey == null) throw new Exception("TransferPhysicalDocumentToServer: No Public Key");

            // Both flags are set before encryption starts, so observers see the transfer as
            // running from this point.
            documentBinding.IsTransfering = true;
            documentBinding.IsEncrypting = true;
            string encryptedAndZippedFile = null;

            try
            {
                // If the file is very small (on a notebook with ssd, under 50 KB,) there are network problems (file not found). Hence the GUID
                encryptedAndZippedFile = System.IO.Path.Combine(HandlerManager.GetSession(SessionId).FileHandler.GetStorageFolder(), Guid.NewGuid().ToString());
                TorsaRo.JalrotorEncryption.EncryptFileWithPublicKey(documentBinding.FileRsa.PublicKey, documentBinding.LocalFileName, encryptedAndZippedFile);

                documentBinding.IsEncrypting = false;
            }
            catch (Exception)
            {
                // After an encryption failure the method only records EncryptionFailed and
                // returns; no exception reaches the caller.
                if (!string.IsNullOrEmpty(encryptedAndZippedFile)) System.IO.File.Delete(encryptedAndZippedFile); // Just in case the file was partially created.

                documentBinding.IsEncrypting = false;
                documentBinding.EncryptionFailed = true;

                return;
            }

            documentBinding.IsImporting = true;
            documentBinding.ImportStartTime = System.DateTime.Now;
            DateTime? lastRemainingTimeCalculation = null;

            Action<long, long> currentStateCallback = (long completeFileSize, long transferedBytes) =>
            {
                // Integer percent, e.g. 32500 of 130000 bytes gives 3250000 / 130000 = 25.
                documentBinding.CurrentProgressPercent = (int)((transferedBytes * 100) / completeFileSize);

                // Update only every second:
                if (lastRemainingTimeCalculation != null && (DateTime.Now - lastRemainingTimeCalculation) < new TimeSpan(0, 0, 1))
                {
                    return;
                }

                lastRemainingTimeCalculation = DateTime.Now;

                var timeSinceStart = System.DateTime.Now - documentBinding.ImportStartTime;
                var timeSinceStartInTicks = timeSinceStart.Ticks;
                // Scales the elapsed time by the unfinished share. At 25 % after 10 s, (75 × 10 s)
                // / 25 = 30 s remain. At 0 % the divisor becomes 1, which avoids a division by
                // zero.
                var calculatedRemainingTime = TimeSpan.FromTicks(((100 - documentBinding.CurrentProgressPercent) * timeSinceStartInTicks) / (documentBinding.CurrentProgressPercent == 0 ? 1 : documentBinding.CurrentProgressPercent));
                documentBinding.RemainingTime = calculatedRemainingTime;
            };

            try
            {
                // UploadFileWithPercentage returns early without an exception when the upload is
                // aborted, the session logs out or the connection is disposed, so finished still
                // runs in those cases.
                HandlerManager.GetSession(SessionId).FileHandler.UploadFileWithPercentage(documentBinding.FileHandle, encryptedAndZippedFile, currentStateCallback);
            }
            catch (Exception)
            {
                // An exception from the upload clears the status flags and is rethrown.
                documentBinding.IsImporting = false;
                documentBinding.IsTransfering = false;
                throw;
            }
            finally
            {
                // The encrypted copy is removed whether or not the upload succeeded.
                System.IO.File.Delete(encryptedAndZippedFile);
            }

            // finished runs while IsImporting and IsTransfering are still true.
            if (finished != null) finished();
            documentBinding.IsImporting = false;
            documentBinding.IsTransfering = false;
        }

        /// <summary>
        /// Same store-and-refresh steps as AddDocument, but with no parent unit, key encryption or
        /// templates, and no null checks on the binding.
        /// </summary>
        public ContainerBinding UpdateDocument(ContainerBinding document)
        {
            document.Container.Items = document.ContainerItems.Select(i => i.ContainerItem).ToList();
            document.Container.TimeStamp = DateTime.Now;
            document.Container = _containerHandler.UpdateContainer(document.Container);
            document.SetContainer(document.Container);

            return document;
        }
    }
}
