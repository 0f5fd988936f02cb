using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TelneNia
{
	/*<summary>beschreibt die Einstellungen für den Offlinemodus</summary>*/
	[Serializable]
	[XmlRoot(ElementName = "OfflineModeSettings")]
	public class OfflineModeSettings : INotifyPropertyChanged
	{
		/*<summary>gibt an ob der OfflineModus verwendet werden darf</summary>*/
		private bool _allowed;
		[XmlAttribute(AttributeName = "Allowed")]
		public bool Allowed 
		{
			get => _allowed;
			set
			{
				_allowed = value;
				OnPropertyChanged();
			} 
		}
		
		/*<summary>Dateipfad wohin die Datenbankdateien gelegt werden</summary>*/
		private string _dbDirectoryPath = string.Empty;
		/// <summary>
		/// Starts empty rather than null, so a profile read without this attribute yields an empty
		/// string. The setter still accepts null.
		/// </summary>
		[XmlAttribute(AttributeName = "DbDirectoryPath")]
		public string DbDirectoryPath 
		{
			get => _dbDirectoryPath;
			set
			{
				_dbDirectoryPath = value;
				OnPropertyChanged();
			}
		}

		/*<summary>Verbindungszeichenfolge im ODBC-Treiberformat wie es beispielsweise im von Excel verwendet wird</summary>*/
		private string _odbcConnectionString = string.Empty;
		[XmlAttribute(AttributeName = "OdbcConnectionString")]
		public string OdbcConnectionString
		{
			get => _odbcConnectionString;
			set
			{
				_odbcConnectionString = value;
				OnPropertyChanged();
			}
		}

		/*<summary>Sync-Intervall in Minuten in der allein stehenden Offlineschnittstelle.</summary>*/
		private int _syncIntervalInMinutes = 30;
		/// <summary>
		/// Defaults to 30 when the attribute is missing. No range is enforced, so zero or negative
		/// values are stored as given.
		/// </summary>
		[XmlAttribute(AttributeName = "SyncIntervalInMinutes")]
		public int SyncIntervalInMinutes {
			get => _syncIntervalInMinutes;
			set
			{
				_syncIntervalInMinutes= value;
				OnPropertyChanged();
			}
		}

		/*<summary>letzte Synchronizierung</summary>*/
		private DateTime _lastSyncTime;
		/// <summary>
		/// Stays DateTime.MinValue until a sync time is set. XmlSerializer writes it in
		/// xsd:dateTime form.
		/// </summary>
		[XmlAttribute(AttributeName = "LastSyncTime")]
		public DateTime LastSyncTime
		{
			get => _lastSyncTime;
			set
			{
				_lastSyncTime = value;
				OnPropertyChanged();
			}
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Protected virtual, so derived settings can extend change notification.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
