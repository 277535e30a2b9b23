/*
 * Holds one server connection profile: address, port, packet size, login, stored password and
 * image settings, all read and written through properties. The password is kept as Base64 text
 * that EncodePassword builds from "login:password". DecodePassword turns it back into the plain
 * password, which PartitionControl hands to Authorizer.
 */
using System;
using System.Text;
using System.Drawing;

namespace OrionMobileWinMobile.Profiles
{
    public class Profile
    {
        string _name;
        string _ip;
        int _port;
        int _packetSize;
        string _login;
        string _password;
        int _imageQuality;
        Size _imageSize;

        //Создание профайла
        public Profile(string name, string ip, int port, int packetSize, string login, string password, int imageQuality, Size imageSize)
        {
            _name = name;
            _ip = ip;
            _port = port;
            _packetSize = packetSize;
            _login = login;
            _password = password;
            _imageQuality = imageQuality;
            _imageSize = imageSize;
        }

        //Название профайла
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        //Айпи адрес
        public string IP
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
            }
        }

        //Порт
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }

        //Размер пакета
        public int PacketSize
        {
            get
            {
                return _packetSize;
            }
            set
            {
                _packetSize = value;
            }
        }

        //Логин
        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;
            }
        }

        //Пароль
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        //Закодированный пароль в Base64
        public static string EncodePassword(string login, string pswd)
        {
            Encoding en = Encoding.Default;
            // Login and password are joined with a colon and turned into bytes with the system's
            // default code page before Base64, so decoding must use the same code page.
            byte[] content = en.GetBytes(login + ":" + pswd);  
            string p = System.Convert.ToBase64String(content);
            return p;
        }

        //Раскодированный пароль из Base64
        public static string DecodePassword(string pswd)
        {
            byte[] content = System.Convert.FromBase64String(pswd);
            Encoding en = Encoding.Default;
            string t = en.GetString(content, 0, content.Length);
            // Everything after the first colon is the password, so colons inside the password
            // survive: "op:a:b" gives "a:b". Without a colon, IndexOf gives -1 and the whole text
            // is returned. Invalid Base64 makes FromBase64String throw.
            string p = t.Substring(t.IndexOf(":") + 1);
            return p;
        }

        //Качество изображения
        public int ImageQuality
        {
            get
            {
                return _imageQuality;
            }
            set
            {
                _imageQuality = value;
            }
        }

        //Размер изображения
        public Size ImageSize
        {
            get
            {
                return _imageSize;
            }
            set
            {
                _imageSize = value;
            }
        }
    }
}
