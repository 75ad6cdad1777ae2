/*
 * Holds the signed-in user's session state (user name, endpoint URLs, settings map, version, last
 * sync time and mail-client switches) as properties that notify listeners only on a real change.
 * Every setter compares the new value with the stored one and returns early when they are equal.
 * Otherwise it stores the value and calls OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Solsalor.Core.Interfaces;

namespace Solsalor.Core.Models {
	public class AppContext : IAppContext, INotifyPropertyChanged {
		private string _username;
		private DateTime _lastSync;
		private string _apiUrl;
		private string _baseUrl;
		private Dictionary<string, string> _settings;

		private string _mtVersion;
		public string Username {
			get { return _username; }
			set {
				// Ordinal comparison is case-sensitive, so changing "Anna" to "anna" still raises
				// a notification, while null to null returns early.
				if ( string.Equals( _username, value, StringComparison.Ordinal ) ) return;
				_username = value;
				OnPropertyChanged();
			}
		}
		public DateTime LastSync {
			get { return _lastSync; }
			set {
				// DateTime.Equals compares tick values, so assigning the same instant again is
				// silent.
				if ( _lastSync.Equals( value ) ) return;
				_lastSync = value;
				OnPropertyChanged();
			}
		}
		public string ApiUrl {
			get { return _apiUrl; }
			set {
				if ( string.Equals( _apiUrl, value, StringComparison.Ordinal ) ) return;
				_apiUrl = value;
				OnPropertyChanged();
			}
		}
		public string BaseUrl {
			get { return _baseUrl; }
			set {
				if ( string.Equals( _baseUrl, value, StringComparison.Ordinal ) ) return;
				_baseUrl = value;
				OnPropertyChanged();
			}
		}
		public Dictionary<string, string> Settings {
			get { return _settings; }
			set {
				// For a dictionary this is reference equality. Assigning a new dictionary with
				// identical entries still notifies, but adding or removing entries in the current
				// one never does.
				if ( Equals( _settings, value ) ) return;
				_settings = value;
				OnPropertyChanged();
			}
		}
		public string Version {
			get { return _mtVersion; }
			set {
				if ( string.Equals( _mtVersion, value, StringComparison.Ordinal ) ) return;
				_mtVersion = value;
				OnPropertyChanged();
			}
		}

		private bool _firstSync;
		public bool IsFirstSync {
			get { return _firstSync; }
			set {
				if ( _firstSync == value ) return;
				_firstSync = value;
				OnPropertyChanged();
			}
		}

		private bool _useApeMail;
		public bool UseAppleMail {
			get { return _useApeMail; }
			set {
				if ( _useApeMail == value ) return;
				_useApeMail = value;
				OnPropertyChanged();
			}
		}

		private bool _useOutlookMac;
		public bool UseOutlookMac {
			get { return _useOutlookMac; }
			set {
				if ( _useOutlookMac == value ) return;
				_useOutlookMac = value;
				OnPropertyChanged();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the calling setter's name, such as "LastSync", so the setters
		/// pass no argument. With no subscribers the null-conditional call does nothing.
		/// </summary>
		protected void OnPropertyChanged( [CallerMemberName] string propertyName = null ) {
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
