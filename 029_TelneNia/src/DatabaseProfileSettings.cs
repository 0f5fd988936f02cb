using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace TelneNia
{
	/*<summary>Wird in einer Liste im Nutzerprofil gespeichert und beschreibt alle verfügbaren Datenbanken</summary>*/
	[Serializable]
	[XmlRoot(ElementName = "DatabaseProfile")]
	public class DatabaseProfileSettings : INotifyPropertyChanged
	{
		/*<summary>Id bzw Device-Id auf dem Server wodurch das Gerät bzw die Offlineschnittstelle identifiziert wird</summary>*/
		private Guid _id;
		[XmlAttribute]
		public Guid Id
		{
			get => _id;
			set
			{
				_id = value;
				OnPropertyChanged();
			}
		}
		
		/*<summary>Profilanzeige Name (Profilbezeichnung)</summary>*/
		private string _profileName;
		[XmlAttribute(AttributeName = "ProfileName")]
		public string ProfileName
		{
			get => _profileName;
			set
			{
				_profileName = value;
				OnPropertyChanged();
			}
		}

		/*<summary>Dns-Name oder IP-Adresse des SQL Servers</summary>*/
		private string _hostIp;
		[XmlAttribute(AttributeName = "HostIp")]
		public string HostIp
		{
			get => _hostIp;
			set
			{
				_hostIp = value;
				OnPropertyChanged();
			}
		}

		/*<summary>definiert wie das Zertifikat des Servers geprüft werden soll NoCertificateCheck, CheckCName, CheckCertificateThumbPrint</summary>*/
		private object _serverCertificateCheckMode;
		[XmlElement]
		public object ServerCertificateCheckMode
		{
			get => _serverCertificateCheckMode;
			set
			{
				_serverCertificateCheckMode = value;
				OnPropertyChanged();
			}
		}

		/*<summary>Servername, der im Zertifikat muß vorhanden sein. ServerCheckMode muss CheckCName sein</summary>*/
		private string _serverCertificateCName;
		[XmlAttribute]
		public string ServerCertificateCName
		{
			get => _serverCertificateCName;
			set
			{
				_serverCertificateCName = value;
				OnPropertyChanged();
			}
		}

		/*<summary>Validierung des definierten ServerZertifikat CheckCertificateThumbPrint oder NoCertificateCheck wird es ignoriert</summary>*/
		private string _serverCheckCertificateThumbPrint;
		[XmlAttribute]
		public string ServerCheckCertificateThumbPrint
		{
			get => _serverCheckCertificateThumbPrint;
			set
			{
				_serverCheckCertificateThumbPrint = value;
				OnPropertyChanged();
			}
		}

		/*<summary>Wenn keine SSL-Verbindung laut Thumbprint und CName Prüfung erforderlich ist muss trotzdem geprüft werden ob das Zertifikat bei einem CA registriert ist</summary>*/
		private bool _doCheckServerCertificateChain;
		[XmlAttribute]
		public bool DoCheckServerCertificateChain
		{
			get => _doCheckServerCertificateChain;
			set
			{
				_doCheckServerCertificateChain = value;
				OnPropertyChanged();
			}
		}

		/*<summary>Name der Datenbank</summary>*/
		private string _databaseName;
		[XmlAttribute(AttributeName = "DatabaseName")]
		public string DatabaseName
		{
			get => _databaseName;
			set
			{
				_databaseName = value;
				OnPropertyChanged();
			}
		}

		/*<summary>letzter angemeldetert Nutzer</summary>*/
		private string _lastUserName;
		[XmlAttribute(AttributeName = "LastUserName")]
		public string LastUserName
		{
			get => _lastUserName;
			set
			{
				_lastUserName = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Starts as true, so a profile read from XML without this attribute keeps true rather than
		/// false.
		/// </summary>
		private bool _doNotUseDomainNameResolution = true;
		[XmlAttribute(AttributeName = "DoNotUseDomainNameResolution")]
		public bool DoNotUseDomainNameResolution
		{
			get => _doNotUseDomainNameResolution;
			set
			{
				_doNotUseDomainNameResolution = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Without an Xml attribute, XmlSerializer writes this public property as a child element
		/// rather than an attribute. The stored state is therefore read back with the profile.
		/// </summary>
		private bool _connected = false;
		public bool Connected { 
			get => _connected;
			set
			{
				_connected= value;
				OnPropertyChanged();
			}

		}

		/*<summary>parameters for the offline mode</summary>*/
		private OfflineModeSettings _offlineModeSettings = new OfflineModeSettings();
		[XmlElement(ElementName = "OfflineModeSettings")]
		public OfflineModeSettings OfflineModeSettings {
			get => _offlineModeSettings;
			// Null is accepted here. Only the field initializer guarantees a settings object, so
			// readers cannot assume a non-null value after assignment.
			set
			{
				_offlineModeSettings = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The event is excluded from binary serialization so subscribed views are not written out
		/// with the profile and do not themselves have to be serializable.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Every setter raises this, even when the new value equals the old one. CallerMemberName
		/// supplies the property name, e.g. "HostIp".
		/// </summary>
		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
