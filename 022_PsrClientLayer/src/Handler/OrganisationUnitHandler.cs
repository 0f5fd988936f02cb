/*
 * Client-side operations on organisation units (users and groups): most methods forward straight
 * to the server's organisation, data, right and e-mail operations, and a few add local checks or
 * key handling first. Unit images are fetched from the server, turned into frozen WPF image
 * sources and kept in a static per-process cache keyed by unit id; a unit with no stored image
 * gets a picture composed from a default image, an optional coloured shape and the unit's
 * initials. Units in Active Directory master key mode are protected: their image cannot be
 * changed, they cannot be deleted, and their synchronised fields cannot be edited. Creating users
 * and groups generates an RSA key pair whose private key is encrypted for the new user's password
 * and for the current user. Tree queries read the per-session node list singleton, and the node
 * list itself is built from the server's structure by a two-pass parent linking step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TorsaRo;
using JalrotorExceptionLib;
using DraviTro;
using AlleRo;
using MtoSerializationLib;
using JalrotorStringLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio;
using QuaveVia.PsrService;
using PsrSsoLib;
using PsrKeyLib;
using TorsaRo.PBKDF2;
using TorsaRo.RSA;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Inherits the session id, the connection and the current session from HandlerBase; every
    /// server call goes through Connection.
    /// </summary>
    internal class OrganisationUnitHandler : HandlerBase
    {
        /// <summary>
        /// Guards the static image cache. Because the cache is static, every handler instance in
        /// the process shares this lock and the cache it protects.
        /// </summary>
        private static readonly object SyncImageCacheLock = new object();

        /// <summary>
        /// Image cache keyed by organisation unit id. It stays null until first use, and every
        /// entry is frozen before it is added, so it can be read from any thread.
        /// </summary>
        private static Dictionary<Guid, ImageSource> OrganisationUnitImages;

        /// <summary>
        /// GDI call that frees the HBITMAP created while converting a System.Drawing bitmap into a
        /// WPF bitmap source.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Set once in the constructor and handed to each OrganisationUnitNode built in
        /// LoadOrganisationUnitNodeList.
        /// </summary>
        private readonly bool _isWpfClient;

        public OrganisationUnitHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection) : base(sessionId, connection)
        {
            // True only when the current session reports a WPF application type.
            _isWpfClient = CurrentSession.ApplicationType == ApplicationType.Wpf;
        }

        public int GetOrganisationUnitUserCount()
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUserCount();
        }

        /// <summary>
        /// Empties the cache but keeps the dictionary instance, so later lookups still find a
        /// non-null cache.
        /// </summary>
        public void ClearLocalImageCache()
        {
            lock (SyncImageCacheLock)
            {
                OrganisationUnitImages?.Clear();
            }
        }

        /// <summary>
        /// Returns a frozen image for the unit, from the cache if present, otherwise built from the
        /// server's image data. A stream with bytes is decoded as a bitmap; an empty stream yields
        /// a composed default picture. Results are cached, but a null server stream or an
        /// undecodable bitmap returns null without caching, so the next call asks the server again.
        /// </summary>
        public ImageSource GetOrganisationUnitImage(Guid id, bool paintInitials = true)
        {
            // The empty id gets the plain default resource image, which is neither fetched from
            // the server nor cached.
            if (id == Guid.Empty)
            {
                var ret = ImageResourceHelper.GetImageSource("ImageOrganisationUnitUserInvers");
                // The resource lookup may return null, hence the null-conditional freeze.
                ret?.Freeze();
                return ret;
            }

            // The cache is only checked under the lock; the server call and image building below
            // run outside it, so two threads asking for the same uncached id may both build an
            // image.
            lock (SyncImageCacheLock)
            {
                if (OrganisationUnitImages == null)
                {
                    OrganisationUnitImages = new Dictionary<Guid, ImageSource>();
                }

                if (OrganisationUnitImages.ContainsKey(id))
                {
                    return OrganisationUnitImages[id];
                }
            }

            // The stream is copied into a MemoryStream below so its length can be checked and it
            // can be rewound for decoding.
            var imageDataStream = Connection.OrganisationOperations.GetOrganisationUnitImage(id);
            if (imageDataStream == null)
            {
                return null;
            }

            ImageSource result;
            using (var memoryStream = new MemoryStream())
            {
                imageDataStream.CopyTo(memoryStream);
                // A zero-length image from the server means the unit has no custom image, so a
                // composed picture is drawn instead of decoding a bitmap.
                if (memoryStream.Length <= 0)
                {
                    //Ouput Default Image
                    var sourceImage = ImageResourceHelper.GetImageSource("ImageOrganisationUnitUserInvers");
                    var drawingGroup = new DrawingGroup();

                    //Get the Organisation Unit
                    var ou = GetCachedOrganisationUnit(id) as JalrotorOrganisationUnitUser;

                    // A colour of 0 means no shape is drawn.
                    if (ou != null && ou.Color != 0)
                    {
                        // The stored int is read as ARGB, but only R, G and B are written into the
                        // brush below, always with alpha FF. For example 0x00336699 becomes the
                        // brush "#FF336699".
                        var systemColor = System.Drawing.Color.FromArgb(ou.Color);
                        var drawingImage = (DrawingImage)XamlReader.Parse("<DrawingImage xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" +
                                                                          "<DrawingImage.Drawing>" +
                                                                          "<GeometryDrawing Brush='#FF" + systemColor.R.ToString("X2") + systemColor.G.ToString("X2") + systemColor.B.ToString("X2") + "'" +
                                                                          " Geometry='F1M110.373,0C115.155,12.327 95.783,30.526 62.182,52.669 62.17,52.663 62.158,52.656 62.147,52.65L62.147,52.607C62.132,52.613 62.119,52.621 62.106,52.628 62.093,52.621 62.08,52.613 62.066,52.607L62.066,52.65C62.054,52.656 62.042,52.663 62.029,52.669 28.43,30.526 9.057,12.327 13.84,0 -25.87,15.535 29.206,67.365 62.066,90.641L62.15,90.647C95.01,67.369,150.084,15.535,110.373,0z' />" +
                                                                          "</DrawingImage.Drawing>" +
                                                                          "</DrawingImage>");

                        // The shape is added before the default image, and DrawingGroup draws its
                        // children in order, so the default image is painted over it.
                        drawingGroup.Children.Add(new ImageDrawing
                        {
                            Rect = new Rect(19, 42, 62, 56),
                            ImageSource = drawingImage
                        });
                    }

                    // The default image fills the 100 by 100 drawing space in which the shape and
                    // the initials are placed.
                    drawingGroup.Children.Add(new ImageDrawing
                    {
                        Rect = new Rect(0, 0, 100, 100),
                        ImageSource = sourceImage
                    });


                    //Draw initials, if ou exists.
                    if (ou != null && paintInitials)
                    {
                        // Initials are chosen in order: the unit's own initials, then the
                        // upper-cased first letters of last name and first name, then the user
                        // name.
                        var initials = ou.Initials;
                        if (string.IsNullOrWhiteSpace(initials))
                        {
                            //Using first letter of last name followed by first letter of first name, if initials are empty.

                            var firstLetterOfLastName = !string.IsNullOrEmpty(ou.LastName) ? ou.LastName[0].ToString().ToUpper() : string.Empty;
                            // Either letter may be empty; a last name starting with "k" and a
                            // first name starting with "a" give "KA".
                            var firstLetterOfFirstName = !string.IsNullOrEmpty(ou.FirstName) ? ou.FirstName[0].ToString().ToUpper() : string.Empty;

                            initials = firstLetterOfLastName + firstLetterOfFirstName;

                            //Using first two letters of username
                            if (string.IsNullOrWhiteSpace(initials))
                            {
                                // A user name of two characters or fewer is used as it stands,
                                // without upper-casing; a longer one gives its first two letters
                                // in upper case, so "admin" becomes "AD".
                                if (ou.UserName.Length <= 2)
                                {
                                    initials = ou.UserName;
                                }
                                else if (ou.UserName.Length > 2)
                                {
                                    initials = ou.UserName.Substring(0, 2).ToUpper();
                                }
                            }
                        }

                        // Font size starts at 32 and drops by one per loop until the text fits.
                        var startSize = 32;
                        GeometryDrawing geometryDrawing;

                        while (true)
                        {
                            // Text is measured with a fixed culture and font so the size found
                            // does not depend on the machine's settings.
                            var formattedText = new FormattedText(initials, System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                                FlowDirection.LeftToRight,
                                new Typeface("Segoe UI"), startSize, Brushes.Black);

                            // The text starts 10 units from the left edge, so the right bound of
                            // 90 below leaves equal margins inside the 100-wide drawing.
                            var geometry = formattedText.BuildGeometry(new Point(10, 0));
                            geometryDrawing = new GeometryDrawing
                            {
                                Brush = System.Windows.Application.Current.FindResource("MainBrush") as Brush,
                                Geometry = geometry
                            };

                            // Stops at the first size whose text geometry lies within 90 units to
                            // the right and down; otherwise the loop shrinks the font and builds
                            // the geometry again.
                            if (geometryDrawing.Bounds.Right <= 90 && geometryDrawing.Bounds.Bottom <= 90)
                            {
                                break;
                            }

                            startSize--;
                        }

                        // Added last, so the initials are drawn above the default image and the
                        // shape.
                        drawingGroup.Children.Add(geometryDrawing);
                    }

                    result = new DrawingImage
                    {
                        Drawing = drawingGroup
                    };
                }
                else
                {
                    // CopyTo left the position at the end, so it must be rewound before decoding.
                    memoryStream.Position = 0;
                    // System.Drawing decodes the bytes; a decoded image that isn't a Bitmap makes
                    // the as-cast give null.
                    var bitmap = System.Drawing.Image.FromStream(memoryStream) as System.Drawing.Bitmap;
                    if (bitmap is null)
                    {
                        return null;
                    }

                    // GetHbitmap creates a GDI bitmap that WPF copies into a BitmapSource; the
                    // handle must be released with DeleteObject afterwards or it stays allocated.
                    var hBitmap = bitmap.GetHbitmap();
                    var sizeOptions = System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions();

                    result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        sizeOptions);
                    // Frees the GDI handle once WPF holds its own copy of the pixels.
                    DeleteObject(hBitmap);
                    bitmap.Dispose();
                }
            }

            // Second lock: if another thread cached an image for this id while this one was
            // building, the cached instance is returned so all callers share one object.
            lock (SyncImageCacheLock)
            {
                if (OrganisationUnitImages != null)
                {
                    if (OrganisationUnitImages.ContainsKey(id))
                    {
                        return OrganisationUnitImages[id];
                    }

                    // Frozen before it goes into the shared cache so other threads can use it.
                    result.Freeze();
                    OrganisationUnitImages.Add(id, result);
                }
            }

            // Also freezes results when the cache branch was skipped; a second Freeze on an
            // already frozen object has no further effect.
            result.Freeze();

            return result;
        }

        /// <summary>
        /// Rejects image changes for users in master key mode. Units missing from the cached node
        /// list pass without a check.
        /// </summary>
        private void CheckImageRights(Guid id)
        {
            var entity = GetCachedOrganisationUnit(id);
            if (entity == null)
            {
                return;
            }

            if (HasUserMasterKeyMode(id))
            {
                // HasUserMasterKeyMode is asked for any cached unit, including groups.
                throw new JalrotorException("It is not allowed to change the image of a user in master key mode", JalrotorExceptionCode.UserWithMasterKey);
            }
        }

        /// <summary>
        /// Uploads a local file as the unit's image. The order matters: the file is uploaded into a
        /// new file handle, the server is told to take the image from that handle, the handle is
        /// closed, and only then is the cached image dropped so the next GetOrganisationUnitImage
        /// fetches the new one.
        /// </summary>
        public void UpdateOrganisationUnitImage(Guid id, string filePath)
        {
            CheckImageRights(id);

            // This and the removal below touch the shared cache without taking SyncImageCacheLock.
            if (OrganisationUnitImages == null)
            {
                OrganisationUnitImages = new Dictionary<Guid, ImageSource>();
            }

            var fileHandler = HandlerManager.GetSession(SessionId).FileHandler;
            var fileHandle = fileHandler.GetFileHandle();
            // An empty handle from the file handler ends the update silently, with nothing
            // uploaded and the cache unchanged.
            if (fileHandle == Guid.Empty)
            {
                return;
            }

            fileHandler.UploadFile(fileHandle, filePath);

            Connection.OrganisationOperations.UpdateOrganisationUnitImage(id, fileHandle);

            fileHandler.CloseFileHandle(fileHandle);

            ClearOrganisationUnitImageCache(id);
        }

        /// <summary>
        /// Deletes the unit's image on the server after the same master key check, then drops the
        /// cache entry; the next fetch then gets an empty stream and the composed default picture.
        /// </summary>
        public void DeleteOrganisationUnitImage(Guid id)
        {
            CheckImageRights(id);

            if (OrganisationUnitImages == null)
            {
                OrganisationUnitImages = new Dictionary<Guid, ImageSource>();
            }

            Connection.OrganisationOperations.DeleteOrganisationUnitImage(id);

            ClearOrganisationUnitImageCache(id);
        }

        /// <summary>
        /// Removes one id from the cache so its image is rebuilt on next request; does nothing when
        /// the cache hasn't been created yet.
        /// </summary>
        public void ClearOrganisationUnitImageCache(Guid id)
        {
            if (OrganisationUnitImages == null)
            {
                return;
            }

            if (OrganisationUnitImages.ContainsKey(id))
            {
                OrganisationUnitImages.Remove(id);
            }
        }

        public List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUserList(filter);
        }

        public List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitGroupList(filter);
        }

        public List<JalrotorOrganisationUnit> GetOrganisationUnitRootList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitRootList(filter);
        }

        /// <summary>
        /// Passes already computed hashes, salt and encrypted private key to the server unchanged;
        /// the overloads further down compute these values from plain passwords.
        /// </summary>
        public void ChangeOrganisationUnitUserPassword(Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey)
        {
            Connection.OrganisationOperations.ChangeOrganisationUnitUserPassword(userId, oldHash, newHash, newUserPasswordSalt, newEncryptedUserPrivateKey);
        }

        public List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserRootList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUserRootList(filter);
        }

        public List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupRootList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitGroupRootList(filter);
        }

        public Guid? GetOrganisationUnitUserGuid(string username)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUserGuid(username);
        }

        public JalrotorOrganisationUnitUser GetOrganisationUnitUser(string username)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUser(username);
        }

        /// <summary>
        /// Dispatches on the object type; any type other than user or group returns null rather
        /// than throwing.
        /// </summary>
        public JalrotorOrganisationUnit GetOrganisationUnit(Guid id, JalrotorEntityObjectType ouType)
        {
            switch (ouType)
            {
                case JalrotorEntityObjectType.EntityObjectTypeUser:
                    return GetOrganisationUnitUser(id);
                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                    return GetOrganisationUnitGroup(id);
                default:
                    return null;
            }
        }

        public JalrotorOrganisationUnitGroup GetOrganisationUnitGroup(Guid id)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitGroup(id);
        }

        public JalrotorOrganisationUnitUser GetOrganisationUnitUser(Guid userId)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUser(userId);
        }

        public IList<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitStructure(listFilter);
        }

        public bool LicenseAllowsLightClientUsers()
        {
            return Connection.OrganisationOperations.LicenseAllowsLightClientUsers();
        }

        public List<JalrotorOrganisationUnit> GetOrganisationUnitList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitList(filter);
        }

        public IList<Guid> GetInvolvedOrganisationUnit(JalrotorData data)
        {
            return Connection.DataOperations.GetInvolvedOrganisationUnit(data);
        }

        /// <summary>
        /// Creates a group with its own new RSA key pair. The private key is encrypted with the
        /// current user's public key, so the creating user can later decrypt it; the public key is
        /// sent in plain.
        /// </summary>
        public JalrotorOrganisationUnitGroup AddOrganisationUnitGroup(JalrotorOrganisationUnitGroup group, Guid? parentOrganisationUnitId = null)
        {
            var rsa = new JalrotorRsa();

            var encryptedPrivateKey = JalrotorEncryption.EncryptWithPublicKey(CurrentSession.User.PublicKey, rsa.PrivateKey);

            // The parent is compared with Guid.Empty, so a null parent also takes the first call
            // and is passed on as null; only Guid.Empty uses the overload without a parent.
            return parentOrganisationUnitId != Guid.Empty
                ? Connection.OrganisationOperations.AddOrganisationUnitGroup(group, rsa.PublicKey, encryptedPrivateKey, parentOrganisationUnitId)
                : Connection.OrganisationOperations.AddOrganisationUnitGroup(group, rsa.PublicKey, encryptedPrivateKey);
        }

        /// <summary>
        /// Blocks changes to Active Directory fields of a group in master key mode before sending
        /// the update.
        /// </summary>
        public void UpdateOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup)
        {
            CheckAllowModifyOrganisationUnit(organisationUnitGroup);

            Connection.OrganisationOperations.UpdateOrganisationUnitGroup(organisationUnitGroup);
        }

        public void ReactivateOrganisationUnit(Guid id)
        {
            // An empty id is ignored without a server call.
            if (id == Guid.Empty)
            {
                return;
            }

            Connection.OrganisationOperations.ReactivateOrganisationUnit(id);
        }

        /// <summary>
        /// A group from Active Directory in master key mode cannot be deleted; any other group is
        /// passed to the server.
        /// </summary>
        public void DeleteOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup)
        {
            if (IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode(organisationUnitGroup))
            {
                throw new JalrotorException("You have modified properties of a group, from Active Directory, that are not allowed to modify!", JalrotorExceptionCode.ConnectedGroupWithMasterKey);
            }

            Connection.OrganisationOperations.DeleteOrganisationUnitGroup(organisationUnitGroup);
        }

        /// <summary>
        /// Loads the user fresh from the server rather than from the node cache, flips only the
        /// sync flag and writes the whole user back. An empty id returns silently, while an unknown
        /// user or one without an Active Directory profile throws.
        /// </summary>
        public void ChangeActiveDirectoryJalrotorUserSyncProperty(Guid userId, bool newSyncState)
        {
            if (userId == Guid.Empty)
            {
                return;
            }

            var user = GetOrganisationUnitUser(userId);
            if (user == null)
            {
                throw new JalrotorException("The user is not found!", JalrotorExceptionCode.UserNotFound);
            }

            if(user.ActiveDirectoryProfileId == null)
            {
                throw new JalrotorException("The user is not from Active Directory!", JalrotorExceptionCode.JalrotorObjectNotFromActiveDirectory);
            }

            user.ActiveDirectorySync = newSyncState;

            Connection.OrganisationOperations.UpdateOrganisationUnitUser(user);
        }

        /// <summary>
        /// Same steps as the user variant, for groups.
        /// </summary>
        public void ChangeActiveDirectoryJalrotorGroupSyncProperty(Guid groupId, bool newSyncState)
        {
            if (groupId == Guid.Empty)
            {
                return;
            }

            var group = GetOrganisationUnitGroup(groupId);
            if (group == null)
            {
                throw new JalrotorException("The group is not found!", JalrotorExceptionCode.GroupNotFound);
            }

            if(group.ActiveDirectoryProfileId == null)
            {
                throw new JalrotorException("The group is not from Active Directory!", JalrotorExceptionCode.JalrotorObjectNotFromActiveDirectory);
            }

            group.ActiveDirectorySync = newSyncState;

            Connection.OrganisationOperations.UpdateOrganisationUnitGroup(group);
        }

        /// <summary>
        /// Creates a user with a password-derived key and a new RSA key pair. The PBKDF2 key and
        /// its random salt go to the server for login checks. The RSA private key is stored twice:
        /// encrypted with the new password, for the user, and encrypted with the current user's
        /// public key, so the creator keeps access to it.
        /// </summary>
        public JalrotorOrganisationUnitUser AddOrganisationUnitUser(JalrotorOrganisationUnitUser user, string password, Guid? parentOrganisationUnitId = null)
        {
            //PBKDF2 erstellen
            var pbkdf2 = new JalrotorPbkdf2(JalrotorStringFunc.GetBytes(password), iterationCount:PsrKeyHelper.UserPasswordEncryptionIterations);

            // A new key pair per user; the public key is sent in plain.
            var rsa = new JalrotorRsa();

            //Mit passwort verschlüsseln.
            var encryptedPrivateKey = JalrotorEncryption.EncryptWithPassword(JalrotorStringFunc.GetBytes(password), rsa.PrivateKey);

            var encryptedCurrentUserPrivateKey = JalrotorEncryption.EncryptWithPublicKey(CurrentSession.User.PublicKey, rsa.PrivateKey);

            // add user to database
            return parentOrganisationUnitId != Guid.Empty
                ? Connection.OrganisationOperations.AddOrganisationUnitUser(
                    user,
                    pbkdf2.Key,
                    pbkdf2.Salt,
                    rsa.PublicKey,
                    encryptedPrivateKey,
                    encryptedCurrentUserPrivateKey,
                    parentOrganisationUnitId)
                : Connection.OrganisationOperations.AddOrganisationUnitUser(
                    user,
                    pbkdf2.Key,
                    pbkdf2.Salt,
                    rsa.PublicKey,
                    encryptedPrivateKey,
                    encryptedCurrentUserPrivateKey);
        }

        /// <summary>
        /// Changes the logged-in user's own password. The old password is hashed with the stored
        /// salt so the server can check it against the stored hash; the new one gets a fresh salt.
        /// The session's RSA private key is re-encrypted under the new password. If the server
        /// returns no salt, the method returns without changing anything.
        /// </summary>
        public void ChangeCurrentOrganisationUnitUserPassword(string oldPassword, string newPassword, Action<byte[]> updateUserKey)
        {
            var userSaltByteArray = Connection.OrganisationOperations.GetCurrentOrganisationUnitUserSalt();
            if (userSaltByteArray == null)
            {
                return;
            }

            //Passwort mit User Salt hashen 
            var oldPbkdf2 = new JalrotorPbkdf2(JalrotorStringFunc.GetBytes(oldPassword), userSaltByteArray, PsrKeyHelper.UserPasswordEncryptionIterations);

            //Neues Passwort mit zufälligem salt hashen
            var newPbkdf2 = new JalrotorPbkdf2(JalrotorStringFunc.GetBytes(newPassword), iterationCount: PsrKeyHelper.UserPasswordEncryptionIterations);

            // This new key is both handed to the client callback and stored on the server, so both
            // hold the same value.
            var newUserKey = newPbkdf2.Key;

            //Private key mit neuem Passwort verschlüsseln
            var privateKey = JalrotorEncryption.EncryptWithPassword(JalrotorStringFunc.GetBytes(newPassword), CurrentSession.CurrentUserRsa.PrivateKey);

            // Update User Key in Client, before service call and reference load
            updateUserKey?.Invoke(newUserKey);

            // Uses the current session user's id, not a caller-supplied one.
            Connection.OrganisationOperations.ChangeOrganisationUnitUserPassword(CurrentSession.User.Id, oldPbkdf2.Key, newUserKey, newPbkdf2.Salt, privateKey);
        }

        /// <summary>
        /// Sets another user's password without knowing the old one. The caller must hold data
        /// rights on the target user that the current user's key can decrypt into the target's
        /// private key; otherwise it throws. That private key is then re-encrypted under the new
        /// password, and null is sent as the old hash.
        /// </summary>
        public void ChangeOrganisationUnitUserPassword(Guid userId, string newPassword)
        {
            var dataRights = Connection.RightOperations
                .GetLegitimateDataRights(userId)
                .ToList();

            // No legitimate data rights means the current user has no way to reach the target's
            // private key.
            if (dataRights.Count <= 0)
            {
                throw new JalrotorExceptionRight("Insufficient user rights.", JalrotorExceptionCode.InsufficientUserRights);
            }

            // A missing current user key and a failed decryption both end in null here and give
            // the same rights exception.
            var privateKey = Connection.CurrentUserKey?.DecryptDataRight(dataRights);

            if (privateKey == null)
            {
                throw new JalrotorExceptionRight("Insufficient user rights.", JalrotorExceptionCode.InsufficientUserRights);
            }

            //Neues Passwort mit zufälligem salt hashen
            var newPbkdf2 = new JalrotorPbkdf2(JalrotorStringFunc.GetBytes(newPassword),iterationCount:PsrKeyHelper.UserPasswordEncryptionIterations);

            var newUserKey = newPbkdf2.Key;

            var privateKeyWithPassword = JalrotorEncryption.EncryptWithPassword(JalrotorStringFunc.GetBytes(newPassword), privateKey);

            //Private key mit neuem Passwort verschlüsseln
            Connection.OrganisationOperations.ChangeOrganisationUnitUserPassword(userId, null, newUserKey, newPbkdf2.Salt, privateKeyWithPassword);
        }

        /// <summary>
        /// Uses the same rights test as the password reset: the target's private key must be
        /// decryptable through the current user's data rights. The decrypted key is only checked
        /// for null and isn't sent; then the server resets the second factor.
        /// </summary>
        public void ResetSecondFactor(Guid userId)
        {
            var dataRights = Connection.RightOperations
                .GetLegitimateDataRights(userId)
                .ToList();

            if (dataRights.Count <= 0)
            {
                throw new JalrotorExceptionRight("Insufficient user rights.", JalrotorExceptionCode.InsufficientUserRights);
            }

            var privateKey = Connection.CurrentUserKey?.DecryptDataRight(dataRights);
            if (privateKey == null)
            {
                throw new JalrotorExceptionRight("Insufficient user rights.", JalrotorExceptionCode.InsufficientUserRights);
            }

            Connection.OrganisationOperations.ResetSecondFactor(userId);
        }

        /// <summary>
        /// Null throws; a unit without an Active Directory profile is never in master key mode;
        /// users and groups are checked by the server; any other subtype gives false.
        /// </summary>
        public bool IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode(JalrotorOrganisationUnit organisationUnit)
        {
            if (organisationUnit == null)
            {
                throw new ArgumentNullException(nameof(organisationUnit));
            }

            // skip objects that does not came from active directory at all
            if (organisationUnit.ActiveDirectoryProfileId == null)
            {
                return false;
            }

            if (organisationUnit is JalrotorOrganisationUnitUser user)
            {
                return HasUserMasterKeyMode(user.Id);
            }

            if (organisationUnit is JalrotorOrganisationUnitGroup group)
            {
                return HasGroupMasterKeyMode(group.Id);
            }

            return false;
        }

        /// <summary>
        /// For Active Directory units in master key mode, compares the edited object with the
        /// server's stored copy and throws if any listed field differs. Fields not listed may
        /// change freely, and the edit is also allowed if the server returns no stored copy.
        /// </summary>
        private void CheckAllowModifyOrganisationUnit(JalrotorOrganisationUnit organisationUnit)
        {
            if (organisationUnit == null)
            {
                throw new ArgumentNullException(nameof(organisationUnit));
            }

            // skip objects that does not came from active directory at all
            if (organisationUnit.ActiveDirectoryProfileId == null)
            {
                return;
            }

            // Master key mode is checked by its own server call, whose result controls whether the
            // stored copy is fetched at all.
            if (IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode(organisationUnit))
            {
                if (organisationUnit is JalrotorOrganisationUnitUser user)
                {
                    var modifiedUserOld = GetOrganisationUnitUser(user.Id);
                    // The whole block is one negated conjunction: a single changed field among
                    // those listed, for example a new phone number, is enough to throw.
                    if (modifiedUserOld != null &&
                        !(user.ActiveDirectoryObjektId == modifiedUserOld.ActiveDirectoryObjektId &&
                        user.ActiveDirectoryProfileId == modifiedUserOld.ActiveDirectoryProfileId &&
                        user.ActiveDirectoryDomain == modifiedUserOld.ActiveDirectoryDomain &&
                        user.ActiveDirectorySync == modifiedUserOld.ActiveDirectorySync &&

                        user.FirstName == modifiedUserOld.FirstName &&
                        user.LastName == modifiedUserOld.LastName &&
                        user.UserName == modifiedUserOld.UserName &&
                        user.Initials == modifiedUserOld.Initials &&
                        user.Phone == modifiedUserOld.Phone &&
                        user.Mobilephone == modifiedUserOld.Mobilephone &&
                        user.Mail == modifiedUserOld.Mail &&
                        user.Office == modifiedUserOld.Office &&
                        user.Street == modifiedUserOld.Street &&
                        user.ZipCode == modifiedUserOld.ZipCode &&
                        user.Place == modifiedUserOld.Place &&
                        user.Province == modifiedUserOld.Province &&
                        user.Country == modifiedUserOld.Country &&
        
                        user.HasToChangePasswordOnNextLogin == modifiedUserOld.HasToChangePasswordOnNextLogin &&
                        user.Description == modifiedUserOld.Description &&
                        user.ValidTimeStampUtc == modifiedUserOld.ValidTimeStampUtc))
                    {
                        throw new JalrotorException("Informations from Active Directory are not allowed to modify.", JalrotorExceptionCode.ConnectedWithMasterKey);
                    }
                }
                else if (organisationUnit is JalrotorOrganisationUnitGroup group)
                {
                    var modifiedGroupOld = GetOrganisationUnitGroup(group.Id);
                    // Groups have fewer synchronised fields: only the Active Directory link, name
                    // and description are protected.
                    if (modifiedGroupOld != null &&
                        !(group.ActiveDirectoryObjektId == modifiedGroupOld.ActiveDirectoryObjektId &&
                        group.ActiveDirectoryProfileId == modifiedGroupOld.ActiveDirectoryProfileId &&
                        group.ActiveDirectoryDomain == modifiedGroupOld.ActiveDirectoryDomain &&
                        group.ActiveDirectorySync == modifiedGroupOld.ActiveDirectorySync &&
        
                        group.GroupName == modifiedGroupOld.GroupName &&
                        group.Description == modifiedGroupOld.Description))
                    {
                        throw new JalrotorException("Informations from Active Directory are not allowed to modify.", JalrotorExceptionCode.ConnectedWithMasterKey);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the Active Directory modification check before the server update; it throws if
        /// protected fields changed.
        /// </summary>
        public void UpdateOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser)
        {
            CheckAllowModifyOrganisationUnit(organisationUnitUser);

            Connection.OrganisationOperations.UpdateOrganisationUnitUser(organisationUnitUser);
        }

        public void UpdateOrgnisationUnitUserType(Guid userId, JalrotorOrganisationUnitUserType userType)
        {
            Connection.OrganisationOperations.UpdateOrgnisationUnitUserType(userId, userType);
        }

        /// <summary>
        /// Moves the unit to another Active Directory profile, taking the domain from the profile's
        /// UserDomain and turning sync off. The passed object itself is modified before it is sent.
        /// A unit already on that profile throws; a subtype other than user or group is left
        /// unchanged and nothing is sent.
        /// </summary>
        public void UpdateActiveDirectoryOrganisationUnitProfile(JalrotorOrganisationUnit organisationUnit, JalrotorActiveDirectoryProfile newActiveDirectoryProfile)
        {
            if (organisationUnit.ActiveDirectoryProfileId == newActiveDirectoryProfile.Id)
            {
                throw new JalrotorException("The organisationUnit is already connected to this profile!");
            }

            if (organisationUnit is JalrotorOrganisationUnitUser user)
            {
                user.ActiveDirectoryProfileId = newActiveDirectoryProfile.Id;
                user.ActiveDirectoryDomain = newActiveDirectoryProfile.UserDomain;
                user.ActiveDirectorySync = false;

                Connection.OrganisationOperations.UpdateOrganisationUnitUser(user);
            }
            else if (organisationUnit is JalrotorOrganisationUnitGroup group)
            {
                group.ActiveDirectoryProfileId = newActiveDirectoryProfile.Id;
                group.ActiveDirectoryDomain = newActiveDirectoryProfile.UserDomain;
                group.ActiveDirectorySync = false;

                Connection.OrganisationOperations.UpdateOrganisationUnitGroup(group);
            }
        }

        /// <summary>
        /// Sends the user id to the server's final delete, with no master key check, unlike
        /// DeleteOrganisationUnitUser.
        /// </summary>
        public void DeleteOrganisationUnitUserFinally(Guid organisationUnitUserId)
        {
            Connection.OrganisationOperations.DeleteOrganisationUnitUserFinally(organisationUnitUserId);
        }

        public void DeleteOrganisationUnitGroupFinally(Guid organisationUnitGroupId)
        {
            Connection.OrganisationOperations.DeleteOrganisationUnitGroupFinally(organisationUnitGroupId);
        }

        /// <summary>
        /// A user from Active Directory in master key mode cannot be deleted; any other user is
        /// passed to the server.
        /// </summary>
        public void DeleteOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser)
        {
            if (IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode(organisationUnitUser))
            {
                throw new JalrotorException("You have modified properties of a user, from Active Directory, that are not allowed to modify!", JalrotorExceptionCode.ConnectedUserWithMasterKey);
            }

            Connection.OrganisationOperations.DeleteOrganisationUnitUser(organisationUnitUser);
        }

        public void ActivateUser(JalrotorOrganisationUnitUser organisationUnitUser)
        {
            Connection.OrganisationOperations.ActivateUser(organisationUnitUser);
        }

        public void DeactivateUser(JalrotorOrganisationUnitUser organisationUnitUser, DateTime? deactivationUtcDate = null)
        {
            Connection.OrganisationOperations.DeactivateUser(organisationUnitUser, deactivationUtcDate);
        }

        public bool DoesCurrentUserNeedToChangePassword()
        {
            return Connection.OrganisationOperations.DoesCurrentUserNeedToChangePassword();
        }

        public bool HasUserMasterKeyMode(Guid id)
        {
            return Connection.OrganisationOperations.HasUserMasterKeyMode(id);
        }

        public bool HasGroupMasterKeyMode(Guid id)
        {
            return Connection.OrganisationOperations.HasGroupMasterKeyMode(id);
        }

        /// <summary>
        /// Reads from the session's node list singleton unless the caller passes a list; returns
        /// null when no list is available or the id isn't in it.
        /// </summary>
        public JalrotorOrganisationUnit GetCachedOrganisationUnit(Guid id, SingletonOrganisationUnitNodesList singletonOuList = null)
        {
            if (singletonOuList == null)
            {
                singletonOuList = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            }

            return singletonOuList?.GetOrganisationUnitById(id);
        }

        /// <summary>
        /// Name lookup over the cached unit; the id is also passed, so the helper gets a value to
        /// work with when the unit isn't cached.
        /// </summary>
        public string GetCachedOrganisationUnitName(Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            return OrganisationUnitHelper.GetOrganisationUnitDisplayName(GetCachedOrganisationUnit(id, ouList), id);
        }

        /// <summary>
        /// Finds the node for the id, then looks up the unit for the node's parent id; an unknown
        /// id or a root node's missing parent gives null.
        /// </summary>
        public JalrotorOrganisationUnit GetCachedParentOrganisationUnit(Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            if (ouList == null)
            {
                ouList = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            }

            var node = ouList?.GetNodeById(id);
            if (node == null)
            {
                return null;
            }

            return ouList.GetOrganisationUnitById(node.ParentOrganisationUnitId);
        }

        /// <summary>
        /// Yields the node and all its descendants lazily in pre-order: each child is followed by
        /// its own subtree before the next child. Children are found by scanning the whole list for
        /// nodes whose parent id matches this node's unit id, so each level costs one pass over
        /// allNodes.
        /// </summary>
        public static IEnumerable<OrganisationUnitNode> GetAllNodesRecursively(OrganisationUnitNode currentNode,
                List<OrganisationUnitNode> allNodes,
                bool includeCurrent = true)
        {
            if (includeCurrent)
            {
                // With includeCurrent the node is yielded even when it is null, before the null
                // check below ends the walk.
                yield return currentNode;
            }

            if (currentNode == null)
            {
                yield break;
            }

            if (allNodes == null)
            {
                yield break;
            }

            // ToList takes the child set before recursing, so the recursion works on a fixed list.
            var childNodes = allNodes.Where(n => n.ParentOrganisationUnitId == currentNode.OrganisationUnit.Id).ToList();

            foreach (var childNode in childNodes)
            {
                // Recursive calls keep includeCurrent at its default of true, so every child is
                // yielded; only the top node can be left out.
                foreach (var subChild in GetAllNodesRecursively(childNode, allNodes))
                {
                    yield return subChild;
                }
            }
        }

        /// <summary>
        /// Returns units around the given one. With includeSubParents, the parent's whole subtree:
        /// for parent P with children A and B, where A has child A1, asking for A gives P, A, A1,
        /// B. Without it, only units sharing A's parent: A and B. A root node gives just itself,
        /// and an unknown id or missing singleton gives an empty list.
        /// </summary>
        public List<JalrotorOrganisationUnit> GetCachedParentOrganisationUnitChilds(Guid id, SingletonOrganisationUnitNodesList ouSingletonInstance = null, bool includeSubParents = true)
        {
            var retVal = new List<JalrotorOrganisationUnit>();
            if (ouSingletonInstance == null)
            {
                ouSingletonInstance = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            }

            if (ouSingletonInstance == null)
            {
                return retVal;
            }

            var currentNode = ouSingletonInstance.GetNodeById(id);
            if (currentNode == null)
            {
                return retVal;
            }

            var allNodes = ouSingletonInstance.GetAllNodes();
            IEnumerable<JalrotorOrganisationUnit> nodes;

            if (includeSubParents)
            {
                // A node whose parent id isn't found is treated as a root.
                var parentNode = ouSingletonInstance.GetNodeById(currentNode.ParentOrganisationUnitId);

                //Is a root node.
                if (parentNode == null)
                {
                    return new List<JalrotorOrganisationUnit> { currentNode.OrganisationUnit };
                }

                //Gets all child nodes and childrens childs.
                nodes = GetAllNodesRecursively(parentNode, allNodes)
                    .Where(n => n?.OrganisationUnit != null)
                    .Select(n => n.OrganisationUnit);
            }
            else
            {
                // Siblings are matched on the parent's unit id, and the list includes the node
                // itself.
                var currentNodes = allNodes.Where(n => n != null && n.ParentOrganisationUnitId == currentNode.ParentOrganisationUnitId).ToList();

                if (currentNodes.Count == 0)
                {
                    // Fallback when no sibling is found: only the node's own unit is returned.
                    return new List<JalrotorOrganisationUnit> { currentNode.OrganisationUnit };
                }

                //Gets all nodes on the same level.
                nodes = currentNodes.Select(n => n.OrganisationUnit);
            }

            return nodes.ToList();
        }

        /// <summary>
        /// Builds a breadcrumb by walking parent ids up to the root and putting each parent's name
        /// in front, for example "Root &gt; Sales &gt; Team". An unknown id gives an empty string.
        /// </summary>
        public string GetOrganisationUnitStructurePath(Guid organisationUnitId)
        {
            var ouListSingleton = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            var node = ouListSingleton.GetNodeById(organisationUnitId);
            if (node == null)
            {
                return string.Empty;
            }

            var structurePath = node.DisplayName;

            while (node != null)
            {
                // The loop ends when a parent id has no node, which marks the root.
                node = ouListSingleton.GetNodeById(node.ParentOrganisationUnitId);
                if (node != null)
                {
                    structurePath = node.DisplayName + " > " + structurePath;
                }
            }

            return structurePath;
        }

        /// <summary>
        /// Builds the session's node dictionary from the server structure in two passes. The first
        /// makes one node per unit id, keeping the first entry when an id repeats, and records each
        /// unit's child ids. The second sets parent node and parent unit ids on each child that
        /// exists in the dictionary. Children the server lists without their own entry are skipped.
        /// </summary>
        public Dictionary<Guid, OrganisationUnitNode> LoadOrganisationUnitNodeList(ListFilter filter)
        {
            var allNodes = new Dictionary<Guid, OrganisationUnitNode>();

            // Without a logged-in user, no server call is made and an empty dictionary is
            // returned.
            if (CurrentSession.User == null)
            {
                return allNodes;
            }

            var ouList = GetOrganisationUnitStructure(filter);

            if (ouList == null || ouList.Count == 0)
            {
                return allNodes;
            }

            var childLookup = new Dictionary<Guid, List<Guid>>();
            foreach (var childKey in ouList)
            {
                // The WPF flag decides how the node is built for this client type.
                var childNode = new OrganisationUnitNode(childKey.OrganisationUnit, _isWpfClient);
                if (!allNodes.ContainsKey(childNode.OrganisationUnit.Id))
                {
                    allNodes.Add(childNode.OrganisationUnit.Id, childNode);

                    var childrenIds = childKey.ChildrenOrganisationUnits.Select(childrenOrganisationUnit => childrenOrganisationUnit.Id).ToList();

                    childLookup.Add(childNode.OrganisationUnit.Id, childrenIds);
                }
            }

            // node -> parent relationen herstellen.
            foreach (var parentNode in allNodes.Values.ToList())
            {
                childLookup.TryGetValue(parentNode.OrganisationUnit.Id, out var childrenIds);

                if (childrenIds != null)
                {
                    foreach (var childId in childrenIds)
                    {
                        allNodes.TryGetValue(childId, out var childNode);

                        if (childNode != null)
                        {
                            childNode.ParentNodeId = parentNode.NodeId;
                            childNode.ParentOrganisationUnitId = parentNode.OrganisationUnit.Id;
                        }
                    }
                }
            }

            return allNodes;
        }

        /// <summary>
        /// Creates a user with a random password and mails the credentials. The mail is filled from
        /// the server's returned user when there is one, otherwise from the passed user. If sending
        /// fails, the exception comes after the user has been created, so the user exists without
        /// the password having been delivered.
        /// </summary>
        public JalrotorOrganisationUnitUser AddUserSetPasswordAndSendMail(JalrotorOrganisationUnitUser user, Guid? parentOrganisationUnitId = null)
        {
            var password = CreateRandomPassword();

            var ou = AddOrganisationUnitUser(user, password, parentOrganisationUnitId);

            SendMailToUser(ou ?? user, password);

            return ou;
        }

        /// <summary>
        /// The alphabet has 64 characters and 256 is a multiple of 64, so the modulo picks each
        /// character equally often. For example a random byte of 200 gives 200 % 64 = 8, which is
        /// "I". The default length of 20 gives 20 characters.
        /// </summary>
        private static string CreateRandomPassword(int length = 20)
        {
            const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";
            var randomBytes = new byte[length];
            // Uses the cryptographic generator rather than System.Random, since these values
            // become passwords.
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }

            var chars = new char[length];
            for (var i = 0; i < length; i++)
            {
                chars[i] = alphabet[randomBytes[i] % alphabet.Length];
            }

            return new string(chars);
        }

        /// <summary>
        /// Picks a German or English template by the user's language code ("de" or "deu" select
        /// German, any other value English), fills in user name and password, and sends it. A send
        /// failure is wrapped in a JalrotorException that keeps the original exception as its inner
        /// exception.
        /// </summary>
        private void SendMailToUser(JalrotorOrganisationUnitUser jalrotorUser, string password)
        {
            string subject;
            string body;

            //Send E-Mail.
            if (jalrotorUser.Language == "de" || jalrotorUser.Language == "deu")
            {
                subject = @"Password Safe - Zugangsdaten";

                body = EmailTemplateHelper.GetEmailTemplate("passwordChanged_de");
            }
            else
            {
                subject = @"Password Safe - login data";

                body = EmailTemplateHelper.GetEmailTemplate("passwordChanged_en");
            }

            // Plain text replacement: every occurrence of each placeholder is replaced, and a
            // template without a placeholder is sent unchanged.
            var formatedBodyText = body.Replace("{USERNAME}", jalrotorUser.UserName).Replace("{PASSWORD}", password);

            try
            {
                Connection.EmailOperations.SendEmailMessage(subject, formatedBodyText, false);
            }
            catch (Exception exception)
            {
                throw new JalrotorException("Sending password via E-Mail failed!", JalrotorExceptionCode.MailCouldNotBeSend, exception);
            }
        }

        public IList<Guid> GetOrganisationUnitIdsWithRight(Rights right)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitIdsWithRight(right);
        }
    }
}
