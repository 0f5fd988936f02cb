/*
 * Serves organisation-unit data for one session. Most calls go straight through to the
 * connection's organisation operations, and two local layers sit on top. Lookups named Cached
 * search the session's singleton node list instead of the server: parent links are followed by
 * node id and child links by parent unit id. Unit images are fetched once per id and kept in a
 * static dictionary that every instance shares under one lock. When the server returns no bytes, a
 * placeholder is drawn from a default icon, an optional coloured shape and the unit's initials.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using TelneNia.BindingObjects;
using TelneNia.Singletons;
using TelneNia.Utils;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.DataObjects;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Drawing.Color;
using Point = System.Windows.Point;

namespace TelneNia.Handler
{
    internal class OuHandler : HandlerBase
    {
        /// <summary>
        /// Keyed by unit id and shared by all instances and sessions. It is created lazily and only
        /// ever cleared, never set back to null, so readers test for null first. Entries are frozen
        /// before insertion so any thread can use them.
        /// </summary>
        private static Dictionary<Guid, ImageSource> _organisationUnitImages;

        /// <summary>
        /// Guards lookups, insertions, removals and clearing of the image dictionary.
        /// </summary>
        private static readonly object SyncImageCacheLock = new object();

        /// <summary>
        /// Frees the GDI handle returned by GetHbitmap once the bitmap has been converted to a WPF
        /// source.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public OuHandler(OmSessionId sessionId, DalvoFen.OmConnection connection) : base(sessionId, connection)
        {
        }

        /// <summary>
        /// Empties every entry but keeps the dictionary, so later image requests go back to the
        /// server.
        /// </summary>
        public void ClearLocalImageCache()
        {
            lock (SyncImageCacheLock)
            {
                _organisationUnitImages?.Clear();
            }
        }

        public void DeleteOrganisationUnitImage(Guid id)
        {
            if (_organisationUnitImages == null)
            {
                _organisationUnitImages = new Dictionary<Guid, ImageSource>();
            }

            // The server delete runs first, so if it throws, the cached image stays in place.
            Connection.OrganisationOperations.DeleteOrganisationUnitImage(id);
            ClearOrganisationUnitImageCache(id);
        }

        /// <summary>
        /// Drops one unit's image so the next GetOrganisationUnitImage call fetches or rebuilds it.
        /// An unknown id or an uncreated cache makes this a no-op.
        /// </summary>
        public void ClearOrganisationUnitImageCache(Guid id)
        {
            lock (SyncImageCacheLock)
            {
                if (_organisationUnitImages == null)
                {
                    return;
                }

                if (_organisationUnitImages.ContainsKey(id))
                {
                    _organisationUnitImages.Remove(id);
                }
            }
        }

        public OmOrganisationUnit GetOrganisationUnit(Guid id)
        {
            return Connection.OrganisationOperations.GetOrganisationUnit(id);
        }

        public OmOrganisationUnitGroup GetOrganisationUnitGroup(Guid id)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitGroup(id);
        }

        public List<OmOrganisationUnit> GetOrganisationUnitList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitList(filter);
        }

        public OmOrganisationUnitUser GetOrganisationUnitUser(Guid userId)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUser(userId);
        }

        public OmOrganisationUnitUser GetOrganisationUnitUser(string username)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUser(username);
        }

        /// <summary>
        /// Takes a ToList snapshot of the session's nodes, then returns the unit of the first node
        /// whose unit id matches. Returns null when the list is missing or nothing matches.
        /// </summary>
        public OmOrganisationUnit GetCachedOrganisationUnit(Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            if (ouList == null)
            {
                ouList = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            }

            var node = ouList?.OrganisationUnitNodes.ToList().FirstOrDefault(ou => ou.OrganisationUnit.Id == id);
            return node?.OrganisationUnit;
        }

        /// <summary>
        /// The id is passed along with the cached unit, which may be null, so the helper has both
        /// to build the display name.
        /// </summary>
        public string GetCachedOrganisationUnitName(Guid id)
        {
            return OrganisationUnitHelper.GetOrganisationUnitDisplayName(GetCachedOrganisationUnit(id), id);
        }

        /// <summary>
        /// Finds the node for the id, then the node whose NodeId equals that node's ParentNodeId.
        /// Returns null when either one is absent.
        /// </summary>
        public OmOrganisationUnit GetCachedParentOrganisationUnit(Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            if (ouList == null)
            {
                ouList = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            }

            var node = ouList?.OrganisationUnitNodes.FirstOrDefault(n => n.OrganisationUnit.Id == id);
            return node == null ? null : ouList.OrganisationUnitNodes.FirstOrDefault(n => node.ParentNodeId == n.NodeId)?.OrganisationUnit;
        }

        /// <summary>
        /// Collects the unit's descendants depth-first with an explicit stack, matching children by
        /// ParentOrganisationUnitId. With includeSubParents false, only direct children are
        /// returned. An unknown id gives an empty list. The final filter keeps everything when
        /// dataType is empty; otherwise it keeps only units whose exact runtime type is listed, so
        /// subclasses do not match.
        /// </summary>
        public List<OmOrganisationUnit> GetCachedParentOrganisationUnitChilds(Guid id, SingletonOrganisationUnitNodesList ouList = null, bool includeSubParents = true, params Type[] dataType)
        {
            var childs = new List<OmOrganisationUnit>();
            if (ouList == null)
            {
                ouList = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            }

            var ou = ouList?.OrganisationUnitNodes.FirstOrDefault(n => n.OrganisationUnit.Id == id);
            if (ou == null)
            {
                return childs;
            }

            var toDoList = new Stack<OrganisationUnitNode>();
            toDoList.Push(ou);
            while (toDoList.Any())
            {
                var next = toDoList.Pop();
                // Each popped node triggers a full scan of the node list to find its children.
                foreach (var n in ouList.OrganisationUnitNodes.Where(n => n.ParentOrganisationUnitId == next.OrganisationUnit.Id))
                {
                    if (includeSubParents)
                    {
                        toDoList.Push(n);
                    }

                    childs.Add(n.OrganisationUnit);
                }
            }

            return childs.Where(e => !dataType.Any() || dataType.Contains(e.GetType())).ToList();
        }

        /// <summary>
        /// Returns a frozen image, served from the cache when present. Guid.Empty gets the default
        /// icon directly and is never cached. For any other id, the server image is fetched outside
        /// the lock, then converted or replaced by a drawn placeholder, and finally inserted into
        /// the cache.
        /// </summary>
        public ImageSource GetOrganisationUnitImage(Guid id)
        {
            ImageSource imageSource;
            if (id == Guid.Empty)
            {
                imageSource = ImageResourceHelper.GetImageSource("ImageOrganisationUnitUserInvers");
                imageSource?.Freeze();
                return imageSource;
            }

            lock (SyncImageCacheLock)
            {
                if (_organisationUnitImages == null)
                {
                    _organisationUnitImages = new Dictionary<Guid, ImageSource>();
                }

                if (_organisationUnitImages.ContainsKey(id))
                {
                    return _organisationUnitImages[id];
                }
            }

            // The server stream is copied into memory so its length can be tested. A length of
            // zero selects the placeholder branch.
            var ouImage = Connection.OrganisationOperations.GetOrganisationUnitImage(id);
            using (var stream = new MemoryStream())
            {
                ouImage.CopyTo(stream);
                if (stream.Length <= 0)
                {
                    var defaultImageSVG = ImageResourceHelper.GetImageSource("ImageOrganisationUnitUserInvers");
                    var textGroup = new DrawingGroup();

                    // Only a cached unit that is a user gets the colour shape and initials. Any
                    // other unit shows just the default icon.
                    var ou = GetCachedOrganisationUnit(id) as OmOrganisationUnitUser;
                    // A colour of 0 means none. Otherwise the int is read as ARGB, but the alpha
                    // byte is dropped and FF is used, so the shape is always opaque.
                    if (ou != null && ou.Color != 0)
                    {
                        var color = Color.FromArgb(ou.Color);
                        // The fill is spliced into the XAML as a hex string. For example, R=255,
                        // G=128, B=0 gives Brush='#FFFF8000'.
                        var p = (DrawingImage)XamlReader.Parse("<DrawingImage xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" + "<DrawingImage.Drawing>" + "<GeometryDrawing Brush='#FF" + color.R.ToString("X2") +
                                                               color.G.ToString("X2") + color.B.ToString("X2") + "' " + "Geometry='F1M110.373,0C115.155,12.327 95.783,30.526 62.182,52.669 62.17,52.663 62.158,52.656 62.147,52.65L62.147,52.607C62.132,52.613 62.119,52.621 62.106,52.628 62.093,52.621 62.08,52.613 62.066,52.607L62.066,52.65C62.054,52.656 62.042,52.663 62.029,52.669 28.43,30.526 9.057,12.327 13.84,0 -25.87,15.535 29.206,67.365 62.066,90.641L62.15,90.647C95.01,67.369,150.084,15.535,110.373,0z'/>" + "</DrawingImage.Drawing>" + "</DrawingImage>");
                        // Added before the icon, so the icon is drawn over it. The shape occupies
                        // a 62x56 rectangle at (19,42) within the 100x100 icon area.
                        textGroup.Children.Add(new ImageDrawing { Rect = new Rect(19, 42, 62, 56), ImageSource = p });
                    }

                    textGroup.Children.Add(new ImageDrawing { Rect = new Rect(0, 0, 100, 100), ImageSource = defaultImageSVG });

                    if (ou != null)
                    {
                        var initials = ou.Initials;
                        // Falls back in order: stored initials, then the first letter of the last
                        // name plus the first letter of the first name (both upper-cased), then
                        // the user name. A user name of two characters or fewer is used as-is; a
                        // longer one gives its first two characters upper-cased. For example,
                        // LastName 'smith' and FirstName 'anna' give 'SA'; no names and user name
                        // 'jdoe' give 'JD'.
                        if (string.IsNullOrWhiteSpace(initials))
                        {
                            var lastName = string.IsNullOrEmpty(ou.LastName) ? string.Empty : ou.LastName[0].ToString().ToUpper();
                            var firstName = string.IsNullOrEmpty(ou.FirstName) ? string.Empty : ou.FirstName[0].ToString().ToUpper();
                            initials = lastName + firstName;
                            if (string.IsNullOrWhiteSpace(initials))
                            {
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

                        // Turns the text into geometry at size 32, offset to (10,0), so it can be
                        // filled with the application's MainBrush resource. Fixing the en-us
                        // culture and the Segoe UI typeface keeps the layout independent of the
                        // current UI culture.
                        var ft = new FormattedText(initials, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface("Segoe UI"), 32, Brushes.Black);
                        var geoText = ft.BuildGeometry(new Point(10, 0));
                        var textDrawing = new GeometryDrawing { Brush = Application.Current.FindResource("MainBrush") as Brush, Geometry = geoText };
                        textGroup.Children.Add(textDrawing);
                    }

                    imageSource = new DrawingImage { Drawing = textGroup };
                }
                else
                {
                    // An image that decodes but is not a Bitmap returns null, and nothing is
                    // cached for it. The copy above left the stream at its end.
                    stream.Position = 0;
                    if (!(Image.FromStream(stream) is Bitmap bitmap))
                    {
                        return null;
                    }

                    // GetHbitmap allocates an unmanaged GDI object. The finally block deletes it
                    // and disposes the bitmap even if the conversion throws.
                    var hBitmap = bitmap.GetHbitmap();
                    try
                    {
                        // Empty size options and Int32Rect.Empty keep the whole bitmap at its own
                        // size.
                        var bso = System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions();
                        imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, bso);
                    }
                    finally
                    {
                        DeleteObject(hBitmap);
                        bitmap.Dispose();
                    }
                }
            }

            // Another caller may have stored the same id while this one was loading. In that case
            // the stored image is returned, so all callers share one instance.
            lock (SyncImageCacheLock)
            {
                if (_organisationUnitImages != null)
                {
                    if (_organisationUnitImages.ContainsKey(id))
                    {
                        return _organisationUnitImages[id];
                    }

                    // Frozen before it becomes reachable through the shared cache.
                    imageSource.Freeze();
                    _organisationUnitImages.Add(id, imageSource);
                }
            }

            imageSource.Freeze();
            return imageSource;
        }

        public IEnumerable<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitStructure(listFilter);
        }

        public void UpdateOrganisationUnitImage(Guid id, string fileName)
        {
            Connection.OrganisationOperations.UpdateOrganisationUnitImage(id, fileName);
        }

        public List<OmOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter)
        {
            return Connection.OrganisationOperations.GetOrganisationUnitUserList(filter);
        }
    }
}
