using System;
using System.Drawing;
using System.Windows.Forms;
using OrionMobileWinMobile.Profiles;

namespace OrionMobileWinMobile
{
    /// <summary>
    /// Окно с настройками
    /// </summary>
    public partial class FormSettings : Form
    {
        private ProfilesContainer _profileContainer;       // Контейнер профилей

        // Конструктор
        //*********************************************
        public FormSettings(ProfilesContainer pc)       
        {
            InitializeComponent();
            _profileContainer = pc;
            RefreshProfileList();
            LoadControl(ProfilesPanel);
        }
        //*********************************************

        // Обработчик события нажатия на пункт меню "Добавить"
        //*********************************************
        private void NewMenuItem_Click(object sender, EventArgs e)
        {
            Profile p = new Profile("NewProfile", "127.0.0.1", 5003, 1024,
                    "login", Profile.EncodePassword("login", "password"), 50, new Size(160, 100));
            LoadProfile(p);
            LoadControl(SettingsPanel);
            _profileContainer.SelectedIndex = -1;
        }
        //*********************************************

        // Обработчик события нажатия на пункт меню "Изменить"
        //*********************************************
        private void EditMenuItem_Click(object sender, EventArgs e)
        {
            Profile p = _profileContainer.GetProfile(_profileContainer.SelectedIndex);
            LoadProfile(p);
            // Без выбранного профиля остаемся в списке
            if (p != null)
            {
                LoadControl(SettingsPanel);
            }
        }
        //*********************************************

        // Обработчик события нажатия на пункт меню "Удалить"
        //*********************************************
        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            if (ProfilesListBox.SelectedIndex < 0)
            {
                return;
            }
            _profileContainer.DeleteProfile(ProfilesListBox.SelectedIndex);
            ProfilesListBox.Items.RemoveAt(ProfilesListBox.SelectedIndex);
 
        }
        //*********************************************

        // Обработчик события нажатия на кнопку назад
        //*********************************************
        private void BackMenuItem_Click(object sender, EventArgs e)
        {
            // Если открыто окно со списком профилей - закрываем окно с настройками
            if (this.Controls.GetChildIndex(ProfilesPanel) == 0)
            {
                this.Close();
            }
            // Иначе - возвращаемся к окну со списком профилей
            if (this.Controls.GetChildIndex(SettingsPanel) == 0)
            {
                LoadControl(ProfilesPanel);
            }
        }
        //*********************************************

        // Обработчик события выбора нового профиля
        //*********************************************
        private void ProfilesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _profileContainer.SelectedIndex = ProfilesListBox.SelectedIndex;
        }
        //*********************************************

        // Выводит панель на передний план 
        //*********************************************
        private void LoadControl(Control c)
        {
            // Делаем размер панели чуть меньше размера формы
            c.Size = new System.Drawing.Size(this.Width - 1, this.Height - 1);
            c.Location = new System.Drawing.Point(0, 0);
            this.Controls.SetChildIndex(c, 0);
           
        }
        //*********************************************

        // Обработчик события нажатия на кнопку "Ок"
        //*********************************************
        private void OKBbutton_Click(object sender, EventArgs e)
        {
            // Сохраняем данные профиля
            Profile p = SaveProfile();
            // С неверными значениями остаемся в настройках, чтобы их исправить
            if (p != null)
            {
                // Если индекс выбраного профиля не равен -1, значит выполняется операция
                // изменения профиля
                if (_profileContainer.SelectedIndex != -1)
                {
                    _profileContainer.ChangeProfile(p, _profileContainer.SelectedIndex);
                }
                else
                {
                    _profileContainer.AddProfile(p);
                    // Выбранным становится добавленный профиль
                    _profileContainer.SelectedIndex = _profileContainer.Count - 1;
                }
                RefreshProfileList();
                LoadControl(ProfilesPanel);
            }
        }
        //*********************************************

        // Обработчик события нажатия на кнопку "Отмена"
        //*********************************************
        private void CancelButton_Click(object sender, EventArgs e)
        {
            LoadControl(ProfilesPanel);
        }

        // Загружает данные профиля в поля ввода
        //*********************************************
        private void LoadProfile(Profile p)
        {
            if (p == null)
            {
                MessageBox.Show(Properties.Resources.SelectProfileString, Properties.Resources.ErrorString);
            }
            else
            {
                NameTextBox.Text = p.Name;
                IPTextBox.Text = p.IP;
                PortTextBox.Text = p.Port.ToString();
                PacketSizeTextBox.Text = p.PacketSize.ToString();
                LoginTextBox.Text = p.Login;
                PasswordTextBox.Text = Profile.DecodePassword(p.Password);
                ImageQualityTextBox.Text = p.ImageQuality.ToString();
                SizeXTextBox.Text = p.ImageSize.Width.ToString();
                SizeYTextBox.Text = p.ImageSize.Height.ToString();
            }
        }
        //*********************************************

        // Сохраняет данные профиля из полей ввода
        //*********************************************
        private Profile SaveProfile()
        {
            string name = NameTextBox.Text;
            string ip = IPTextBox.Text;

            int port, packetSize, imageQuality, imageSizeX, imageSizeY;
            // Проверка валидности
            try
            {
                port = int.Parse(PortTextBox.Text);
                packetSize = int.Parse(PacketSizeTextBox.Text);
                imageQuality = int.Parse(ImageQualityTextBox.Text);
                imageSizeX = int.Parse(SizeXTextBox.Text);
                imageSizeY = int.Parse(SizeYTextBox.Text);
            }
            catch (Exception e)
            {
                MessageBox.Show("Check values! " + e.ToString(), Properties.Resources.ErrorString);
                return null;
            }

            string login = LoginTextBox.Text;

            // Кодируем пароль
            string password = PasswordTextBox.Text;

            byte[] temp = System.Text.Encoding.Default.GetBytes(login + ":" + password);
            
            password = Convert.ToBase64String(temp, 0, temp.Length);

            Size imageSize = new Size(imageSizeX, imageSizeY);
            
            // Создаем профиль и возвращаем его
            Profile p = new Profile(name, ip, port, packetSize, login, password, imageQuality, imageSize);

            return p;
        }
        //*********************************************

        // Обновляет ListBox профилей
        //*********************************************
        private void RefreshProfileList()
        {
            ProfilesListBox.Items.Clear();
            for (int i = 0; i < _profileContainer.Count; i++)
            {
                Profile p = _profileContainer.GetProfile(i);
                ProfilesListBox.Items.Add(p.Name);
            }
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку установки размера экрана
        /// </summary>
        private void ScreenSizeButton_Click(object sender, EventArgs e)
        {
            SizeXTextBox.Text = this.Width.ToString();
            SizeYTextBox.Text = this.Height.ToString();
        }

        /// <summary>
        /// Обработчик события нажатия на контекстный пункт 'Изменить'
        /// </summary>
        private void EditContextMenuItem_Click(object sender, EventArgs e)
        {
            EditMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Обработчик события нажатия на контекстный пункт 'Удалить'
        /// </summary>
        private void DeleteContextMenuItem_Click(object sender, EventArgs e)
        {
            DeleteMenuItem_Click(sender, e);
        }
    }
}
