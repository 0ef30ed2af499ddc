/*
 * Keeps named user profiles of default settings plus one admin profile, all stored as DataContract
 * XML. The Profiles constructor loads the admin profile first, or builds one in memory, because an
 * empty user list is seeded with a copy of it named Profile_1. The current profile is the one
 * matching the configured startup name, else the first item. Setting Current updates the
 * application's default rail administration. Saving writes only non-admin profiles, and read
 * failures are logged and treated as an absent file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// DataContractSerializer fills loaded profiles only from the file, without running these
    /// constructors or property initializers.
    /// </summary>
    [DataContract]
    class Profile
    {
        /// <summary>
        /// Defaults for a new profile: both default ids are 22, ownership is Common, and the hidden
        /// list is copied from the configurator.
        /// </summary>
        public Profile(AppConfigurator cnf)
        {
            Name = "New profile";
            Description = string.Empty;
            DateLastEdite = DateTime.Today.Date;
            IsAdmin = false;
            PropDefEtsngRwAdmin = 22;
            PropDefRwAdmin = 22;
            PropDefOwnershipRS = Model.OwnershipTypeEnum.Common;
            UnvisibleRwAdmins = cnf.UnsRwAdmins.ToList();
        }

        /// <summary>
        /// Copies the source settings into a non-admin profile dated today; a null source leaves
        /// the initial defaults.
        /// </summary>
        public Profile(Profile profile)
        {
            if (profile == null)
                return;
            Name = profile.Name;
            Description = profile.Description;
            DateLastEdite = DateTime.Today.Date;
            IsAdmin = false;
            PropDefEtsngRwAdmin = profile.PropDefEtsngRwAdmin;
            PropDefRwAdmin = profile.PropDefRwAdmin;
            PropDefOwnershipRS = profile.PropDefOwnershipRS;
            UnvisibleRwAdmins = profile.UnvisibleRwAdmins.ToList();
        }

        #region prof public properties
        [DataMember]
        public List<int> UnvisibleRwAdmins { get; set; } = new List<int>();

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime DateLastEdite { get; set; }

        [DataMember]
        public bool IsAdmin { get; set; }

        [DataMember]
        public Model.OwnershipTypeEnum PropDefOwnershipRS { get; set; }

        [DataMember]
        public int PropDefRwAdmin { get; set; }
        [DataMember]
        public int PropDefEtsngRwAdmin { get; set; }

        public override string ToString() => Name;
        #endregion
    }

    class Profiles
    {
        private readonly AppConfigurator _cnf;
        private readonly Action<AppLoggingEnum, string, string> _logAction;
        private readonly Profile _adminProfile;
        private Profile _current;
        private Profile _startupProfile;
        private readonly string _className = "Profiles";

        /// <summary>
        /// The admin profile must exist before user profiles are loaded, since a missing user list
        /// is seeded from it.
        /// </summary>
        public Profiles(AppConfigurator cnf, Action<AppLoggingEnum, string, string> logAction)
        {
            _cnf = cnf;
            _logAction = logAction;
            _adminProfile = GetAdminProfile();
            if (_adminProfile == null)
            {
                _adminProfile = new Profile(_cnf) { Name = "Admin profile", IsAdmin = true };
            }

            Items.AddRange(GetUserProfiles());
            if (Items.Count == 0)
            {
                // The copy constructor clears IsAdmin, so the seeded profile is saved as a user
                // profile.
                Items.Add(new Profile(_adminProfile) { Name = "Profile_1" });
            }

            Profile profileStartup = null;
            string startupName = _cnf.ProfileStartupName;
            if (!string.IsNullOrEmpty(startupName))
            {
                profileStartup = Items.FirstOrDefault(p => p.Name == startupName);
            }
            // Assigned through the property so the default administration is applied;
            // StartupProfile then writes the chosen name back to the configuration.
            Current = profileStartup ?? Items[0];

            StartupProfile = _current;
        }


        public List<Profile> Items { get; } = new List<Profile>();

        public Profile Current
        {
            get { return _current; }
            set
            {
                // Null is ignored and the previous profile stays current.
                if (value == null)
                    return;

                _current = value;
                var dsApp = App.DsApp;
                if (dsApp != null)
                {
                    // Looks up the administration only when the stored one differs; an id that is
                    // not found falls back to id 22.
                    if (dsApp.DefEtsngRwAdmin == null || dsApp.DefEtsngRwAdmin.RwAdminId != _current.PropDefEtsngRwAdmin)
                        dsApp.DefEtsngRwAdmin = App.DsApp.GetRwAdmin(_current.PropDefEtsngRwAdmin) ?? App.DsApp.GetRwAdmin(22);
                }
            }
        }

        public Profile StartupProfile
        {
            get { return _startupProfile; }
            set
            {
                // Reference comparison; any other profile, even one with the same name, rewrites
                // ProfileStartupName.
                if (_startupProfile == value) return;

                _startupProfile = value;
                _cnf.ProfileStartupName = _startupProfile.Name;
            }
        }

        public bool SaveUserProfiles()
        {
            var methodName = _className + "_SaveUserProfiles";

            // FileMode.Create replaces any existing file, and the IsAdmin filter keeps the admin
            // profile out of the user file; any exception is logged and returns false.
            string filePathName = System.IO.Path.Combine(_cnf.ProfileUserPath, "UserProfiles.dat");
            try
            {
                using (var stream = new System.IO.FileStream(filePathName, System.IO.FileMode.Create))
                {
                    var ser = new DataContractSerializer(typeof(List<Profile>));
                    ser.WriteObject(stream, Items.Where(e => !e.IsAdmin).ToList());
                }
                return true;
            }
            catch (Exception exc)
            {
                _logAction.Invoke(AppLoggingEnum.IoAccessWarning, methodName, exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the file is missing, logged as info, or cannot be read, logged as a
        /// warning; the constructor then builds the admin profile in memory.
        /// </summary>
        private Profile GetAdminProfile()
        {
            var methodName = _className + "_GetAdminProfile";
            try
            {
                string filePathName = System.IO.Path.Combine(_cnf.ProfileAdminPath, "AdminProfile.dat");
                if (!System.IO.File.Exists(filePathName))
                {
                    _logAction.Invoke(AppLoggingEnum.IoAccessInfo, methodName, "File \t" + filePathName + " does not exist.");
                    return null;
                }

                using (System.IO.Stream stream = new System.IO.FileStream(filePathName, System.IO.FileMode.Open))
                using (var reader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas()))
                {
                    var ser = new DataContractSerializer(typeof(Profile));
                    var result = (Profile)ser.ReadObject(reader, false);
                    return result;
                }
            }
            catch (Exception exc)
            {
                _logAction.Invoke(AppLoggingEnum.IoAccessWarning, methodName, exc.Message);
            }
            return null;
        }



        /// <summary>
        /// A missing or unreadable file yields an empty list, which makes the constructor add
        /// Profile_1.
        /// </summary>
        private List<Profile> GetUserProfiles()
        {
            var methodName = _className + "_GetUserProfiles";
            string filePathName = System.IO.Path.Combine(_cnf.ProfileUserPath, "UserProfiles.dat");
            if (!System.IO.File.Exists(filePathName))
            {
                _logAction.Invoke(AppLoggingEnum.IoAccessWarning, methodName, "File \t" + filePathName + " does not exist.");
                return new List<Profile>();
            }

            try
            {
                using (System.IO.Stream stream = new System.IO.FileStream(filePathName, System.IO.FileMode.Open))
                using (var reader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas()))
                {
                    var ser = new DataContractSerializer(typeof(List<Profile>));
                    var proflies = (List<Profile>)ser.ReadObject(reader, false);
                    return proflies;
                }
            }
            catch (Exception exc)
            {
                _logAction.Invoke(AppLoggingEnum.IoAccessWarning, methodName, exc.Message);
                return new List<Profile>();
            }
        }
    }
}
