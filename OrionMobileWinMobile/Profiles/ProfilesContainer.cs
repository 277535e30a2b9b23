/*
 * Keeps an ordered list of connection profiles and a selected index, and stores them in
 * Profiles.xml in the running program's directory. ReadProfiles loads that file into the list by
 * child position, falling back to a default profile when the file cannot be loaded; WriteProfiles
 * rewrites the whole file from the list in the same child order, so the two must stay in step.
 * Profiles are addressed by list index, which the profile list form also uses.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography;

namespace OrionMobileWinMobile.Profiles
{
    public class ProfilesContainer
    {
        /// <summary>
        /// Holds Profile objects only; every read casts its items back to Profile.
        /// </summary>
        private ArrayList _container;
        private int _selectedIndex;
        private string _pathToSettingsFile;

        /// <summary>
        /// Default ProfilesContainer constructor.
        /// </summary>
        public ProfilesContainer()
        {
            _container = new ArrayList();
            // -1 means no profile is selected.
            _selectedIndex = -1;

            // The settings directory is the folder of the first module of the executing assembly.
            _pathToSettingsFile = Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName.ToString());
        }

        public void AddProfile(Profile p)
        {
            _container.Add(p);
        }

        /// <summary>
        /// Copies each field into the stored profile instead of replacing it, so other holders of
        /// that object see the new values; an out-of-range index makes the ArrayList indexer throw.
        /// </summary>
        public void ChangeProfile(Profile np, int index)
        {
            Profile p = (Profile)_container[index];
            p.Name = np.Name;
            p.IP = np.IP;
            p.Port = np.Port;
            p.PacketSize = np.PacketSize;
            p.Login = np.Login;
            p.Password = np.Password;
            p.ImageQuality = np.ImageQuality;
            p.ImageSize = np.ImageSize;
        }

        /// <summary>
        /// Out-of-range indexes are ignored, and the selected index is not adjusted after a
        /// removal.
        /// </summary>
        public void DeleteProfile(int index)
        {
            if (index >= 0 && index < _container.Count)
            {
                _container.RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns null for indexes outside the list.
        /// </summary>
        public Profile GetProfile(int index)
        {
            if ((index < 0) || (index >= _container.Count))
            {
                return null;
            }

            return (Profile)_container[index];
        }

        /// <summary>
        /// Returns 0 after loading the file and -1 when the default profile was used; loaded
        /// profiles are appended to whatever the list already holds.
        /// </summary>
        public int ReadProfiles()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources the file refers to are not loaded.
            doc.XmlResolver = null;
            try
            {
                doc.Load(_pathToSettingsFile + @"\Profiles.xml");
            }
            catch (XmlException xe)
            {
                xe.ToString();
                // Any load failure adds the default profile and selects index 0.
                CreateDefaultProfile(); 
                _selectedIndex = 0;
                return -1;
            }
            catch (Exception e)
            {
                e.ToString();
                CreateDefaultProfile(); 
                _selectedIndex = 0;
                return -1;
            }

            // The root is taken as the document's first child, and each of its children is one
            // profile.
            for (int i = 0; i < doc.FirstChild.ChildNodes.Count; i++)
            {
                XmlNode elem = doc.FirstChild.ChildNodes.Item(i);
                // Fields are read by position, not by element name: name, IP, port, packet size,
                // login, password, quality, then an element whose two children are width and
                // height. A number that fails to parse or a missing child throws out of this
                // method, since only Load is guarded.
                string name = elem.ChildNodes.Item(0).InnerText;
                string ip = elem.ChildNodes.Item(1).InnerText;
                int port = Int32.Parse(elem.ChildNodes.Item(2).InnerText);
                int packetSize = Int32.Parse(elem.ChildNodes.Item(3).InnerText);
                string login = elem.ChildNodes.Item(4).InnerText;

                string password = elem.ChildNodes.Item(5).InnerText;

                int quality = Int32.Parse(elem.ChildNodes.Item(6).InnerText);
                XmlNode sizeElem = elem.ChildNodes.Item(7);
                int sizeX = Int32.Parse(sizeElem.ChildNodes.Item(0).InnerText);
                int sizeY = Int32.Parse(sizeElem.ChildNodes.Item(1).InnerText);
                Size size = new Size(sizeX, sizeY);

                Profile profile = new Profile(name, ip, port, packetSize, login, 
                    password, quality, size);
                
                _container.Add(profile);            
            }

            // Selects the first profile only if the list is not empty; otherwise the index stays
            // as it was.
            if (_container.Count > 0)
            {
                _selectedIndex = 0;
            }
            return 0;
        }

        /// <summary>
        /// Overwrites Profiles.xml with all profiles and returns 0; a failing Save throws to the
        /// caller.
        /// </summary>
        public int WriteProfiles()
        {
            XmlDocument doc = new XmlDocument();
            
            XmlNode profilesNode = doc.CreateNode(XmlNodeType.Element, "Profiles", null);

            for (int i = 0; i < _container.Count; i++)
            {
                Profile p = (Profile)_container[i];
                
                XmlNode nameNode = doc.CreateNode(XmlNodeType.Element, "Name", null);
                nameNode.InnerText = p.Name;
                
                XmlNode ipNode = doc.CreateNode(XmlNodeType.Element, "IP", null);
                ipNode.InnerText = p.IP;

                XmlNode portNode = doc.CreateNode(XmlNodeType.Element, "Port", null);
                portNode.InnerText = p.Port.ToString();

                XmlNode packetSizeNode = doc.CreateNode(XmlNodeType.Element, "PacketSize", null);
                packetSizeNode.InnerText = p.PacketSize.ToString();

                XmlNode loginNode = doc.CreateNode(XmlNodeType.Element, "Login", null);
                loginNode.InnerText = p.Login;

                XmlNode passwordNode = doc.CreateNode(XmlNodeType.Element, "Password", null);
                passwordNode.InnerText = p.Password;

                XmlNode imageQualityNode = doc.CreateNode(XmlNodeType.Element, "ImageQuality", null);
                imageQualityNode.InnerText = p.ImageQuality.ToString();

                XmlNode imageSizeNode = doc.CreateNode(XmlNodeType.Element, "ImageSize", null);
                XmlNode sizeXNode = doc.CreateNode(XmlNodeType.Element, "SizeX", null);
                XmlNode sizeYNode = doc.CreateNode(XmlNodeType.Element, "SizeY", null);
                sizeXNode.InnerText = p.ImageSize.Width.ToString();
                sizeYNode.InnerText = p.ImageSize.Height.ToString();
                imageSizeNode.AppendChild(sizeXNode);
                imageSizeNode.AppendChild(sizeYNode);

                // Each profile element is named Profile plus its list index; the reader ignores
                // these names.
                XmlNode elem = doc.CreateNode(XmlNodeType.Element, "Profile" + i.ToString(), null);
                elem.AppendChild(nameNode);
                elem.AppendChild(ipNode);
                elem.AppendChild(portNode);
                elem.AppendChild(packetSizeNode);
                elem.AppendChild(loginNode);
                elem.AppendChild(passwordNode);
                elem.AppendChild(imageQualityNode);
                elem.AppendChild(imageSizeNode);

                profilesNode.AppendChild(elem);
            }

            doc.AppendChild(profilesNode);
            doc.Save(_pathToSettingsFile + @"\Profiles.xml");

            return 0;
        }

        /// <summary>
        /// Appends, rather than replaces, a profile with fixed values; its stored password is the
        /// result of Profile.EncodePassword for the given login and password.
        /// </summary>
        public void CreateDefaultProfile()
        {	
            Profile p = new Profile("Default profile",
                "127.0.0.1",5003, 1024, "login", 				
                Profile.EncodePassword("login","password"), 50, new Size(160,100));

            _container.Add(p);
        }

        public int Count
        {
            get { return _container.Count; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }
    }
}
