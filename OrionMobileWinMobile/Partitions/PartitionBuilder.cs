/*
 * Shows partitions as a grid of numbered, state-coloured cells on a PictureBox and lets the user
 * move a cursor over them, page through them and send on/off commands. A worker thread started by
 * Start connects, then loops. On each pass it fetches partition names and indexes when _isLoad is
 * set, then fetches the states of the shown page, then waits up to 15 seconds or until navigation
 * signals _resetEvent. Each server call is made twice: first without credentials to get the
 * WWW-Authenticate value, then with the reply Authorizer builds from it. List rebuilding and
 * drawing run on the PictureBox's thread through Invoke, and Start must precede navigation because
 * DownloadPartitions signals the event Start creates.
 */
using System;
using System.Drawing;
using OrionMobileWinMobile.DataSender;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using OrionMobileWinMobile.Profiles;
using OrionMobileWinMobile.Tools;

namespace OrionMobileWinMobile.Partitions
{
    //Это аргументы событий обновления состояния раздела
    public class PartitionStateEventArgs : EventArgs
    {
        /// <summary>
        /// Holds a partition's Index value, not its position in _partitions;
        /// LoadPartitionStateHandler searches for it by Index, and GetNewIndex gives -1 when
        /// nothing is loaded.
        /// </summary>
        int _partitionIndex;
        public PartitionStateEventArgs(int partitionIndex)
        {
            _partitionIndex = partitionIndex;
        }
        
        //Индекс раздела
        public int PartitionIndex
        {
            get
            {
                return _partitionIndex;
            }
        }
    }
    //Это аргументы событий обновления состояний всех разделов
    public class PartitionAllStateEventArgs : EventArgs
    {
        /// <summary>
        /// Both values go into the /getpartitionstate query as Direction and LastIndex, alongside
        /// the BoxCount of the page.
        /// </summary>
        public PartitionAllStateEventArgs(int lastIndex, int direction)
        {
            _direction = direction;
            _lastIndex = lastIndex;
        }
        int _direction;
        int _lastIndex;

        //Направление листания разделов
        public int Direction
        {
            get
            {
                return _direction;
            }
        }

        //Индекс последнего полученного раздела
        public int LastIndex
        {
            get
            {
                return _lastIndex;
            }
        }
    }

    //Этот класс позволяет работать с разделами DVR
    public class PartitionControl
    {
        //Панель для рисования
        System.Windows.Forms.PictureBox _drawingPictureBox;

        //Объект для отправки данных по сети
        HttpDataSender _dataSender;

        //Потки-обработчики запросов
        Thread _thread;

        //Event используемый для синхронизации потоков
        AutoResetEvent _resetEvent;

        //Показывает работает ли второй поток
        bool _isWorking;

        //Показывает, нужно ли перезагружать разделы
        bool _isLoad;

        //Массив разделов
        ArrayList _partitions;

        //Объекта для выделения разделов в соответствии с панелью управления
        PartitionSelecter _selecter;

        //Профайл, содержащий необходимую информацию для подключения к серверу
        Profile _profile;

        //Последняя команда по листанию разделов
        int _direction;

        //Команда, посланная разделу
        int _partitionCommand;

        //Сообщение на панели управления разделами
        string _partitionControlString;

        #region Events
        /// <summary>
        /// Raised by Run only while _isLoad is set; its handler rebuilds _partitions and clears
        /// _isLoad.
        /// </summary>
        public event EventHandler<EventArgs> LoadPartitionData;

        //Начать обновление состояний всех разделов
        public event EventHandler<PartitionAllStateEventArgs> LoadAllPartitionState;

        //Начать обновление состояния конкретного раздела
        public event EventHandler<PartitionStateEventArgs> LoadPartitionState;
        #endregion

        //Создает объект в зависимости от указанных параметров
        public PartitionControl(System.Windows.Forms.PictureBox pb, Profile p)
        {
            _drawingPictureBox = pb;
            _isWorking = false;
            // _isLoad starts true so the first pass of Run loads the partition list.
            _isLoad = true;
            _dataSender = new HttpDataSender(p.IP, p.Port, p.PacketSize);
            _partitions = new ArrayList();
            _profile = p;
            
            // Cell size is the width and height of five bold 16-point digits plus 4 pixels. Two
            // rows are held back, for the name line at the top and the message line at the bottom.
            // For a 240x268 box and a 70x30 cell this gives 3 columns and 268/30-2 = 6 rows.
            Font f = new Font("Times New Roman", 16, FontStyle.Bold);
            Image image = new Bitmap(_drawingPictureBox.Width, _drawingPictureBox.Height);
            Graphics g = Graphics.FromImage(image);
            SizeF sz  = g.MeasureString("88888", f);
            int width = (int)sz.Width + 4;
            int height = (int)sz.Height + 4;
            int countX = _drawingPictureBox.Width / width;
            int countY = _drawingPictureBox.Height / height - 2;
            _selecter = new PartitionSelecter(countX, countY);

            // Each event is wired to this object's own handler, so raising one runs the request
            // synchronously on whichever thread raises it.
            LoadPartitionData += new EventHandler<EventArgs>(LoadPartitionDataHandler);
            LoadAllPartitionState += new EventHandler<PartitionAllStateEventArgs>(LoadAllPartitionStateHandler);
            LoadPartitionState += new EventHandler<PartitionStateEventArgs>(LoadPartitionStateHandler);
        }
        
        //Метод, вызываемый когда обновляем разделы по направлению листания
        void LoadPartitionDataHandler(Object sender, EventArgs e)
        {
            string getPartitionListUrl = "/getpartitionlist";
            string getPartitionIndexesUrl = "/getpartitionindexes";
            string urlParams = "";
            //Посылаем в запросе кол-во разделов, последний полученный раздел  
            //и направление листания
            urlParams += "?BoxCount=" + (_selecter.CountX * _selecter.CountY).ToString();
            urlParams += "&Direction=" + _selecter.Direction.ToString();
            urlParams += "&LastIndex=" +  _selecter.LastIndex.ToString();
            
            int code;
            // The first request carries no credentials; its answer is the WWW-Authenticate value
            // that SendRequest returns for a 401.
            String response = _dataSender.SendRequestStringResponse(getPartitionListUrl+urlParams, "", 
                "WWW-Authenticate", out code);
            Authorizer authorizer = new Authorizer(response);
            
            //Вычисляем, что будем посылать вместе с запросом для авторизации
            string authorization = authorizer.GetAuthorizationRequest(getPartitionListUrl, 
                _profile.Login, Profile.DecodePassword(_profile.Password));
            // The authorised request returns one partition name per line.
            ArrayList list = _dataSender.SendRequestArrayListResponse(getPartitionListUrl+urlParams, authorization, 
                "WWW-Authenticate", out code);
            if (code != 200)
            {
                MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
                return;
            }
            
            // The index request repeats the same two-step authorisation; its lines pair with the
            // names by position, so list2[i] is the Index of list[i].
            response = _dataSender.SendRequestStringResponse(getPartitionIndexesUrl + urlParams, "",
                "WWW-Authenticate", out code);
            authorizer = new Authorizer(response);
            authorization = authorizer.GetAuthorizationRequest(getPartitionIndexesUrl,
                _profile.Login, Profile.DecodePassword(_profile.Password));
            ArrayList list2 = _dataSender.SendRequestArrayListResponse(getPartitionIndexesUrl + urlParams, authorization,
                "WWW-Authenticate", out code);
            if (code != 200)
            {
                MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
                return;
            }

            //Разделы меняются в потоке панели, где их читают перерисовка и команды
            _drawingPictureBox.Invoke(new EventHandler(
                delegate
                {
                    if (list != null && list2 != null)
                    {
                        // The partition under the cursor is copied before the list is cleared so
                        // the cursor can follow it to its new place.
                        Partition firstPartition = null;
                        if(_partitions.Count != 0)
                        {
                            Partition p = (Partition)_partitions[_selecter.PartitionNum];
                            firstPartition = new Partition(p.Id, p.Name, p.Index);
                        }
                        _partitions.Clear();
                        for (int i = 0; i < list.Count; i++)
                        {
                            string name = (string)list[i];
                            string index = (string)list2[i];
                            int index1 = int.Parse(index);
                            Partition p = new Partition(0, name, index1);
                            _partitions.Add(p);
                        }

                        // The default target is the cursor's own cell: row 2, column 1 in a
                        // 3-column grid gives 2*3+1 = 7.
                        int gotoIndex = _selecter.CoordY * _selecter.CountX+_selecter.CoordX;
                        if (gotoIndex > _partitions.Count && _partitions.Count > 0)
                        {
                            gotoIndex = 0;
                        }
                        // The previous partition is looked for in the first row of the new list
                        // and, if the list reaches the last grid row, in its last CountX entries;
                        // a match moves the cursor there.
                        if (firstPartition != null)
                        {
                            for (int i = 0; i < _selecter.CountX; i++)
                            {
                                if(i == _partitions.Count)
                                {
                                    break;
                                }
                                Partition p = (Partition)_partitions[i];
                                if (p.Index == firstPartition.Index)
                                {
                                    gotoIndex = i;
                                    break;
                                }
                            }
                            // With 3 columns and 6 rows the last row starts at position 15, so the
                            // tail is searched only when at least 16 partitions came back.
                            if ((_selecter.CountY-1) * _selecter.CountX < _partitions.Count)
                            {
                                for (int i = _partitions.Count - _selecter.CountX; i < _partitions.Count; i++)
                                {
                                    if (i == _partitions.Count)
                                    {
                                        break;
                                    }
                                    Partition p = (Partition)_partitions[i];
                                    if (p.Index == firstPartition.Index)
                                    {
                                        gotoIndex = i;
                                        break;
                                    }
                                }
                            }
                        }

                        _selecter.RefreshSelecter(gotoIndex, _partitions.Count);
                    }
                }
            ));
            // Clearing _isLoad lets Repaint draw the name line and cursor frame again.
            _isLoad = false;
            Repaint();
        }
        
        //Метод, вызываемый когда обновляются состояния всех разделов
        void LoadAllPartitionStateHandler(Object sender, PartitionAllStateEventArgs e)
        {
            string getPartitionStateUrl = "/getpartitionstate";
            
            // PartitionIndex -1 is sent for the page-wide request, and the assignment inside the
            // expression also clears any pending _partitionCommand so it is not sent again.
            getPartitionStateUrl += "?PartitionIndex=" + (-1).ToString();
            getPartitionStateUrl += "&PartitionCommand=" + (_partitionCommand = 0).ToString();
            getPartitionStateUrl += "&BoxCount=" + (_selecter.CountX * _selecter.CountY).ToString();
            getPartitionStateUrl += "&Direction=" + e.Direction.ToString();
            getPartitionStateUrl += "&LastIndex=" + e.LastIndex.ToString();
            
            int code;
            String response = _dataSender.SendRequestStringResponse(getPartitionStateUrl, "",
                "WWW-Authenticate", out code);
            Authorizer authorizer = new Authorizer(response);
            string authorization = authorizer.GetAuthorizationRequest("/getpartitionstate",
                _profile.Login, Profile.DecodePassword(_profile.Password));
            ArrayList list = _dataSender.SendRequestArrayListResponse(getPartitionStateUrl, authorization,
                "WWW-Authenticate", out code);
            if (code != 200)
            {
                MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
                return;
            }
            // Line j is applied to _partitions[j], so the state lines follow the order of the
            // loaded list.
            if (list != null)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    string state = (string)list[j];
                    int state1 = int.Parse(state);
                    Partition p = (Partition)_partitions[j];
                    p.State = state1;
                    p.StateColor = StateToColor(state1);
                }
            }

            Repaint();
        }
        
        //Метод, вызываемый когда обновляется состояние конкретного раздела
        void LoadPartitionStateHandler(object sender, PartitionStateEventArgs e)
        {
            string getPartitionStateUrl = "/getpartitionstate";

            getPartitionStateUrl += "?PartitionIndex=" + e.PartitionIndex.ToString();
            // The pending command is sent once and cleared before the request, so a later refresh
            // of this partition sends 0 even if this request fails.
            getPartitionStateUrl += "&PartitionCommand=" + _partitionCommand.ToString();
            _partitionCommand = 0;

            int code;
            String response = _dataSender.SendRequestStringResponse(getPartitionStateUrl, "",
                "WWW-Authenticate", out code);
            Authorizer authorizer = new Authorizer(response);
            string authorization = authorizer.GetAuthorizationRequest("/getpartitionstate",
                _profile.Login, Profile.DecodePassword(_profile.Password));
            string state = _dataSender.SendRequestStringResponse(getPartitionStateUrl, authorization,
                "WWW-Authenticate", out code);
            if (code != 200)
            {
                MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
                return;
            }
            // The answer's first line must be an integer; anything else makes int.Parse throw to
            // the caller.
            int state2 = int.Parse(state);
            int i = 0;
            // Searched by Index because e.PartitionIndex holds an Index value, not a grid
            // position.
            for (i = 0; i < _partitions.Count; i++)
            {
                Partition p = (Partition)_partitions[i];
                if (p.Index == e.PartitionIndex)
                {
                    break;
                }
            }
            //Раздела нет среди загруженных
            if (i == _partitions.Count)
            {
                return;
            }
            Partition partition = (Partition)_partitions[i];
            partition.State = state2;
            partition.StateColor = StateToColor(state2);

            Repaint();
        }

        //Состояние в цвет
        Color StateToColor(int state)
        {
            // Any state without a case falls to default and draws white like state 0, and Repaint
            // gives white cells black numbers.
            Color color = Color.Silver;
            switch (state)
            {
                //Норма
                case 0: color = Color.FromArgb(255, 255, 255); break;
                //Тревога
                case 1: color = Color.FromArgb(0, 0, 0); break;
                //Снятие
                case 6: color = Color.FromArgb(192, 192, 192); break;
                
                //Пожар
                case 2: color = Color.FromArgb(0, 128, 0); break;
                //Не норма
                case 3: color = Color.FromArgb(0, 0, 255); break;
                //Доступ
                case 4: color = Color.FromArgb(165, 42, 42); break;
                //Хищен
                case 5: color = Color.FromArgb(255, 0, 0); break;
                //Опшибка
                case 7: color = Color.FromArgb(255, 0, 128); break;
                 //Норма технологич.
                case 8: color = Color.FromArgb(255, 255, 0); break;
                //Тревога локально
                case 9: color = Color.FromArgb(255, 128, 64); break;
                //Вскрытие кор.прибора
                case 10: color = Color.FromArgb(208, 48, 112); break;
                //Давление
                case 11: color = Color.FromArgb(255, 153, 204); break;
                //Норма общ.
                case 12: color = Color.FromArgb(204, 255, 204); break;
                //Норма технологич.
                case 13: color = Color.FromArgb(204, 255, 153); break;
                //Тест
                case 14: color = Color.FromArgb(51, 255, 255); break;
                //Тушение
                case 15: color = Color.FromArgb(102, 0, 102); break;
                 //Норма технологич.
                case 16: color = Color.FromArgb(204, 153, 153); break;
                //Норма технологич.
                case 17: color = Color.FromArgb(153, 51, 51); break;
                //пуск тушения
                case 18: color = Color.FromArgb(51, 0, 102); break;
                //Выход заполнения
                case 19: color = Color.FromArgb(153, 0, 204); break;
                //Вход заполнения
                case 20: color = Color.FromArgb(51, 255, 204); break;
                default: color = Color.FromArgb(255, 255, 255); break;
            }
            return color;
        }

        //Перерисовка
        void Repaint()
        {
            // All drawing runs through Invoke on the PictureBox's thread, because the worker
            // thread calls Repaint too.
            _drawingPictureBox.Invoke(new EventHandler(
                delegate
                {
                    
                    Image image = new Bitmap(_drawingPictureBox.Width, _drawingPictureBox.Height);
                    Graphics g = Graphics.FromImage(image);
                    Font f = new Font("Times New Roman", 16, FontStyle.Bold);
                    Font fLittle = new Font("Courier New", 10, FontStyle.Regular);

                    g.Clear(Color.White);

                    int width = _drawingPictureBox.Width;
                    int height = _drawingPictureBox.Height;
                    // Cell size uses CountY+2 rows: a top band for the selected name, CountY rows
                    // of cells and a bottom band for the message; with 240x268 and a 3x6 grid each
                    // cell is 80x33.
                    int fillWidth = width / _selecter.CountX;
                    int fillHeight = height / (_selecter.CountY + 2);
                    for (int w = 0; w < width; w += fillWidth )
                    {
                        g.DrawLine(Pens.Black, w, fillHeight, w, height - fillHeight );
                    }
                    for (int h = fillHeight; h < height - fillHeight; h += fillHeight)
                    {
                        g.DrawLine(Pens.Black, 0, h, width, h);
                    }

                    for (int i = 0; i < _partitions.Count; i++)
                    {
                        Partition p = (Partition)_partitions[i];
                        // Partition i sits at row i / CountX and column i % CountX; with 3
                        // columns, i = 7 lands at row 2, column 1. Only the first CountX*CountY
                        // partitions fit, and the loop stops at the first that would not.
                        int posY = i / _selecter.CountX;
                        int posX = i - (_selecter.CountX * posY);
                        if (posX >= _selecter.CountX || posY >= _selecter.CountY)
                        {
                            break;
                        }
                        else
                        {
                            using (SolidBrush stateBrush = new SolidBrush(p.StateColor))
                            {
                                // Cells are shifted down one band for the name line and inset by
                                // one pixel so the grid lines stay visible.
                                g.FillRectangle(stateBrush, posX * fillWidth + 1, (posY + 1) * fillHeight + 1, fillWidth - 1, fillHeight - 1);
                            }
                            string index = p.Index.ToString();
                            float x = g.MeasureString(index, f).Width;
                            float y = g.MeasureString(index, f).Height;
                            
                            Color numColor = Color.White;
                            if (p.StateColor.ToArgb() == Color.White.ToArgb())
                            {
                                numColor = Color.Black;
                            }
                            using (SolidBrush numBrush = new SolidBrush(numColor))
                            {
                                // The number is centred in its cell: the centre is
                                // (2*posX+1)*fillWidth/2, which is 120 for column 1 with 80-pixel
                                // cells, minus half the text width.
                                g.DrawString(index, f, numBrush, ((2 * posX) + 1) * fillWidth / 2 - x / 2, ((2 * (posY + 1)) + 1) * fillHeight / 2 - y / 2);
                            }
                        }
                    }
                    if (!_isLoad)
                    {
                        if (_partitions.Count > 0)
                        {
                            Partition p = (Partition)_partitions[_selecter.PartitionNum];
                            g.DrawString(p.Name, fLittle, Brushes.Black, 1, 1);
                        }
                        // Three nested rectangles one pixel apart form a thick frame around the
                        // selected cell.
                        g.DrawRectangle(Pens.Black, _selecter.CoordX * fillWidth, (_selecter.CoordY + 1) * fillHeight, fillWidth, fillHeight);
                        g.DrawRectangle(Pens.Black, _selecter.CoordX * fillWidth + 1, (_selecter.CoordY + 1) * fillHeight + 1, fillWidth - 2, fillHeight - 2);
                        g.DrawRectangle(Pens.Black, _selecter.CoordX * fillWidth + 2, (_selecter.CoordY + 1) * fillHeight + 2, fillWidth - 4, fillHeight - 4);
                    }
                    // The bottom message appears in one repaint only, since it is cleared right
                    // after drawing.
                    g.DrawString(_partitionControlString, fLittle, Brushes.Black, 1, height - fillHeight + 1);
                    _partitionControlString = "";
                    //Старая картинка и средства рисования больше не нужны
                    Image oldImage = _drawingPictureBox.Image;
                    _drawingPictureBox.Image = image;
                    if (oldImage != null)
                    {
                        oldImage.Dispose();
                    }
                    g.Dispose();
                    f.Dispose();
                    fLittle.Dispose();
                }
            ));
        }
        
        //Переводим курсор стрелкой вверх
        public void MoveUp()
        {
            // Each move updates the selecter, asks for another page if the selecter now reports a
            // paging direction, and redraws.
            _selecter.MoveUp();
            DownloadPartitions();
            Repaint();
        }

        //Переводим курсор стрелкой вниз
        public void MoveDown()
        {
            _selecter.MoveDown();
            DownloadPartitions();
            Repaint();
        }

        //Переводим курсор стрелкой влево
        public void MoveLeft()
        {
            _selecter.MoveLeft();
            DownloadPartitions();
            Repaint();
        }

        //Переводим курсор стрелкой вправо
        public void MoveRight()
        {
            _selecter.MoveRight();
            DownloadPartitions();
            Repaint();
        }
        
        //Загружаем разделы
        void DownloadPartitions()
        {
            if (_selecter == null)
            {
                return;
            }
            // A non-zero Direction asks for another page: 1 pages forward from the last loaded
            // partition's Index, and -1 backward from the first.
            if (_selecter.Direction != 0)
            {
                // With nothing loaded there is no LastIndex to page from, so no reload is
                // requested.
                if (_partitions.Count == 0)
                {
                    return;
                }
                _direction = _selecter.Direction;
                Partition p = null;
                if (_direction == 1)
                {
                    p = (Partition)_partitions[_partitions.Count - 1];
                }
                if (_direction == -1)
                {
                    p = (Partition)_partitions[0];
                }
                if (p != null)
                {
                    _selecter.LastIndex = p.Index;
                }
                
                //Загружаем разделы асинхронно
                _isLoad = true;
                // Setting the event ends the worker's 15-second wait at once; _resetEvent is
                // created by Start, so Start must have run first.
                _resetEvent.Set();
            }
        }

        //Отправляет команду включения раздела
        public void SendOnCommand()
        {
            // 1001 and 1002 go out as PartitionCommand in the next single-partition request, which
            // then clears them.
            _partitionCommand = 1001;
            int index = GetNewIndex();
            // Raised on the caller's thread, so the request runs synchronously there, outside the
            // worker loop.
            LoadPartitionState(this, new PartitionStateEventArgs(index));
        }

        //Отправляет команду выключения раздела
        public void SendOffCommand()
        {
            _partitionCommand = 1002;
            int index = GetNewIndex();
            LoadPartitionState(this, new PartitionStateEventArgs(index));
        }

        //Отправляет обычную команду разделу
        public void RecallPartitionCommand()
        {
            // Sends whatever command is pending, or 0 if none.
            int index = GetNewIndex();
            LoadPartitionState(this, new PartitionStateEventArgs(index));
        }

        //Отправляет команду на получение состояния всех разделов
        public void RecallAll()
        {
            // Passes the stored paging direction and LastIndex, the same kind of values Run sends
            // on each pass.
            LoadAllPartitionState(this, new PartitionAllStateEventArgs(_selecter.LastIndex, _direction));
        }

        //Вычисляет индекс выбранного раздела
        public int GetNewIndex()
        {
            // Returns the Index of the partition at the selecter's PartitionNum, or -1 when the
            // list is empty.
            int n = _selecter.PartitionNum;
            int index = -1;
            if (_partitions.Count > 0)
            {
                Partition p = (Partition)_partitions[n];
                index = p.Index;
            }
            return index;
        }

        //Запускает задающий поток
        public void Start()
        {
            // The event must exist before the thread starts, because Run waits on it in its
            // finally block.
            _resetEvent = new AutoResetEvent(false);
            _isWorking = true;
            _thread = new Thread(Run);
            _thread.Start();
        }

        //Останавливает задающий поток
        public void Stop()
        {
            // Clearing _isWorking, closing the socket and setting the event let the loop end.
            // Abort then interrupts any request in progress, which Run's ThreadAbortException
            // handler absorbs, and Join waits for the thread to finish.
            _isWorking = false;
            _dataSender.Close();
            _resetEvent.Set();
            _thread.Abort();
            _thread.Join();
        }

        //Устанавливает курсор в определенную позицию
        public void MoveSelecter(int x, int y)
        {
            int width = _drawingPictureBox.Width;
            int height = _drawingPictureBox.Height;
            int fillWidth = width / _selecter.CountX;
            int fillHeight = height / (_selecter.CountY + 2);
            // Tap coordinates map to a cell, minus one row for the name band: with 80x33 cells, a
            // tap at (130, 100) gives column 1 and row 100/33-1 = 2.
            int x1 = x / fillWidth;
            int y1 = y / fillHeight - 1;

            // The cursor is walked one step at a time so the selecter applies its own limits; a
            // move that returns false ends walking in that direction.
            while (x1 < _selecter.CoordX)
            {
                if(!_selecter.MoveLeft())
                {
                    break;
                }
            }
            while (x1 > _selecter.CoordX)
            {
                if (!_selecter.MoveRight())
                {
                    break;
                }
            }
            while (y1 < _selecter.CoordY)
            {
                if (!_selecter.MoveUp())
                {
                    break;
                }
            }
            while (y1 > _selecter.CoordY)
            {
                if (!_selecter.MoveDown())
                {
                    break;
                }
            }
            DownloadPartitions();
            Repaint();
        }
        
        //Метод, выполняемый задающим потоком
        void Run()
        {
            // If the connection fails, the thread ends without loading anything.
            if(!_dataSender.Connect())
            {
                return;
            }
            while (_isWorking)
            {
                try
                {
                    // Paging values are read before any reload, so the state request uses those
                    // from the start of the pass.
                    int d = _direction;
                    int lastIndex = _selecter.LastIndex;
                    if (_isLoad)
                    {
                        LoadPartitionData(this, new EventArgs());
                    }
                    // States are refreshed on every pass, with or without a reload.
                    LoadAllPartitionState(this, new PartitionAllStateEventArgs(lastIndex, d));
                    
                }
                //Поток остановлен методом Stop
                catch (ThreadAbortException)
                {
                }
                catch (Exception e)
                {
                    MessageBox.Show(Properties.Resources.ErrorString + e.ToString(), Properties.Resources.ErrorString);
                }
                finally
                {
                    // Waits up to 15 seconds between passes, ending early when navigation or Stop
                    // sets the event.
                    _resetEvent.WaitOne(15000, false);
                }
            }
        }
    }
}
