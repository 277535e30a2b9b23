/*
 * Pulls camera frames from a server over HTTP on a background thread and paints them onto a
 * PictureBox, updating the alarm and record button images from the server state returned with each
 * frame. Start launches Run on a new thread. Run connects, does a two-step authorization, takes
 * the connection id from the server's reply, then requests frames until the working flag is
 * cleared. A command set through the Command property rides on the next frame request and is then
 * reset, with both sides locking this object. Stop clears the flag, waits about one request's
 * duration, asks the server to stop the camera, closes the sender and aborts the thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using VisualComponents;
using OrionMobileWinMobile.Profiles;
using OrionMobileWinMobile.Tools;
using OrionMobileWinMobile.DataSender;

namespace OrionMobileWinMobile.Video
{
    /// <summary>
    /// Класс для прорисовки кадров на PictureBox
    /// </summary>
    public class ImageReciever
    {
        private PictureBox _pictureBox;             // Контрол на котором выводится видео
        private ImageButton _armedButton;           // Кнопка тревоги
        private ImageButton _recordButton;          // Кнопка записи
        /// <summary>
        /// Sent as CameraChoice in the first request, every frame request and the stop request.
        /// </summary>
        private int _cameraChoice;                  // Номер камеры
        /// <summary>
        /// Assigned from the body of the first authorized reply and reused in every later frame
        /// request and in Stop.
        /// </summary>
        private int _id;                            // Id соединения
        private Thread _thread;                     // Поток в котором выполняется работа класса
        /// <summary>
        /// Set by Start, cleared by Stop or by Run's finally block; the frame loop runs only while
        /// it is true.
        /// </summary>
        private bool _isWorking;                    // Флаг работы класса
        /// <summary>
        /// Captured once in the constructor from the picture box size; every frame is scaled to
        /// this width and the following height, so later resizing of the box is not picked up.
        /// </summary>
        private int _widthPaint;                    // Ширина видеокадра
        private int _heightPaint;                   // Высота видеокадра
        private HttpDataSender _dataSender;         // Посылатель данных
        /// <summary>
        /// Whole seconds the last frame request took, never below 1 once a frame request has run;
        /// Stop sleeps this many seconds, and before the first frame request it is 0, so Stop does
        /// not wait.
        /// </summary>
        private Int64 _recieveTimeOut;              // Временная задержка между отправленным запросами
        private VideoCommands _command;             // Команда с экрана
        /// <summary>
        /// Written through the out parameter of each frame request; 1 or 3 switches the alarm
        /// button image, 2 or 3 the record button image.
        /// </summary>
        private int _state;                         // Состояние сервера
        private Profile _profile;                   // Профиль соединения

        // Конструктор
        //*********************************************************
        public ImageReciever(PictureBox pb, ImageButton ab, ImageButton rb, int cameraChoice, Profile p)
        {
            _pictureBox = pb;
            _armedButton = ab;
            _recordButton = rb;
            _cameraChoice = cameraChoice;
            _widthPaint = _pictureBox.Width;
            _heightPaint = _pictureBox.Height;
            _isWorking = false;
            _command = VideoCommands.None;

            _profile = p;

            // Only the sender object is built here; the connection is opened at the start of Run.
            _dataSender = new HttpDataSender(_profile.IP, _profile.Port, _profile.PacketSize);
        }
        //*********************************************************

        // Запускает работу класса
        //*********************************************************
        public void Start()
        {
            // The flag is set before the thread starts, so the loop in Run does not see false and
            // exit at once.
            _isWorking = true;
            _thread = new Thread(Run);
            _thread.Start();
        }
        //*********************************************************

        // Останавливает работу класса
        //*********************************************************
        public void Stop()
        {
            // Clearing the flag lets the loop finish its current request and stop; the sleep below
            // gives that request time to return.
            _isWorking = false;
            // Ждем пока дойдет ответ с последнего запроса сервера
            Thread.Sleep((int)_recieveTimeOut * 1000);

            // Отправляем запрос для закрытия камеры
            string stopRequest = 
                 "/stopgetvideofromcamera?" + 
                 "CameraChoice=" + _cameraChoice + "&" +
                 "ID=" + _id;
            int responseCode;
            // The stop request is sent with empty second and third arguments, and the returned
            // code is not inspected.
            _dataSender.SendRequestStringResponse(stopRequest, "", "", out responseCode);
            // Закрытие соединения
            _dataSender.Close();
            // The abort reaches Run as a ThreadAbortException, whose handler shows the end-of-work
            // message; Join then waits for the thread to finish.
            _thread.Abort();
            _thread.Join();
        }
        //*********************************************************

        // Основная закачка кадров
        //*********************************************************
        private void Run()
        {
            // Every exit from the block below, including a failed connection, an early return or
            // an abort, passes through finally, which clears the working flag.
            try
            {
                if (!_dataSender.Connect())
                {
                    return;
                }
                // Пробный запрос на получение видеограммы
                string baseRequest =
                      "/getvideofromcamera?";

                // Добавление в запрос информации
                baseRequest +=
                      "CameraChoice=" + _cameraChoice + "&";


                // Первый запрос! ID = -1. Это нужно для того, чтобы сервер определил, что запрос
                // пришел в первый раз и назначил такому запросу ID
                baseRequest +=
                      "ID=" + "-1" + "&";


                // Тип картинки 
                baseRequest +=
                      "ImageType=" + 1 + "&";

                // Качество
                baseRequest +=
                      "Quality=" + _profile.ImageQuality + "&";

                // Размеры
                baseRequest +=
                      "Width=" + _profile.ImageSize.Width + "&";

                // With camera 2, quality 50 and size 160x100 the request is
                // /getvideofromcamera?CameraChoice=2&ID=-1&ImageType=1&Quality=50&Width=160&Height=100.
                baseRequest +=
                      "Height=" + _profile.ImageSize.Height;

                // Отсылка первого неавторизованного запроса
                int sendResult;
                // The string returned for this unauthorized request is what Authorizer parses; the
                // result code is overwritten by the next request.
                string response = _dataSender.SendRequestStringResponse(baseRequest, "", "WWW-Authenticate", out sendResult);

                // Создание авторизатора
                Authorizer auth = new Authorizer(response);

                // Отсылка авторизованного запроса
                response = auth.GetAuthorizationRequest("/getvideofromcamera", _profile.Login,
                                                        Profile.DecodePassword(_profile.Password));
                // The same request is repeated with the authorization value built from the
                // profile's login and decoded password; only a 200 result continues, and its body
                // must parse as an integer id or the general handler below reports the
                // FormatException.
                string stringResponse = _dataSender.SendRequestStringResponse(baseRequest, response, "WWW-Authenticate", out sendResult);
                if (sendResult != 200)
                {
                    MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
                    // Returning ends the thread, and finally clears the working flag.
                    return;
                }
                // Получение id соединения
                _id = int.Parse(stringResponse);

               
                                           
                // Цикл поступлений видеоданных
                while (_isWorking == true)
                {
                        // Запрос на получение видеограммы
                        baseRequest =
                              "/getvideofromcamera?";

                        // Добавление в запрос информации
                        baseRequest +=
                              "CameraChoice=" + _cameraChoice + "&";


                        // Этот запрос уже повторный
                        baseRequest +=
                              "ID=" + _id + "&";
                       


                        // Тип картинки 
                        baseRequest +=
                            "ImageType=" + 1 + "&";

                        // Качество
                        baseRequest +=
                            "Quality=" + _profile.ImageQuality + "&";

                        // Размеры
                        baseRequest +=
                            "Width=" + _profile.ImageSize.Width + "&";

                        // Each loop request matches the first one except that it carries the id
                        // from the server instead of -1.
                        baseRequest +=
                            "Height=" + _profile.ImageSize.Height;

                        // Если была команда с экрана (экран не меняет ее между чтением и сбросом)
                        lock (this)
                        {
                            // Reading and resetting inside the same lock the Command setter takes
                            // means a command set by the screen cannot be wiped out between being
                            // appended and being reset.
                            if (_command != VideoCommands.None)
                            {
                                 baseRequest += "&Command=" + (int)_command;
                                 // Сбрасываем команду
                                 _command = VideoCommands.None;
                            }
                        }

                        // Получение видеоданных как изображения
                        DateTime timeS = DateTime.Now;
                        
                        // The authorization value from the handshake is reused for every frame,
                        // and the server state lands in _state.
                        Image img = _dataSender.SendRequestImageResponse(baseRequest, 
                                                                         response, 
                                                                        "WWW-Authenticate",
                                                                         out _state);

                        DateTime timeF = DateTime.Now;
                        // Ticks are 100 ns units, so dividing by 10,000,000 truncates to whole
                        // seconds: 27,000,000 ticks (2.7 s) gives 2 and 4,000,000 ticks (0.4 s)
                        // gives 0.
                        Int64 timeDelay = timeF.Ticks - timeS.Ticks;
                        // Вычисление таймаута приема данных
                        _recieveTimeOut = timeDelay / 10000000;
                        // A zero result is raised to 1, so Stop always waits at least one second
                        // once a frame request has run.
                        _recieveTimeOut = (_recieveTimeOut == 0) ? 1 : _recieveTimeOut;

                        // When no image comes back, painting and button updates are skipped and
                        // the next request is sent at once.
                        if (img != null)
                        {
                            // Вывод полученного изображения на PictureBox
                            _pictureBox.Invoke(new EventHandler(
                                    delegate
                                    {
                                        Graphics g = Graphics.FromImage(img);
                                        // Pзменение размера изображения
                                        Image DestImage = new Bitmap(_widthPaint, _heightPaint);
                                        // Invoke runs this on the UI thread and blocks until it
                                        // finishes, so the next request waits for painting.
                                        Graphics gImage = Graphics.FromImage(DestImage);
                                        // The source rectangle is the size requested in the
                                        // profile and the destination is the captured picture box
                                        // size, so a 160x100 frame drawn into a 240x180 box is
                                        // stretched to fill it.
                                        gImage.DrawImage(img, new Rectangle(0, 0, _widthPaint, _heightPaint),
                                            new Rectangle(0, 0, _profile.ImageSize.Width, _profile.ImageSize.Height),
                                              GraphicsUnit.Pixel);
                                        // Прежний кадр и полученное изображение больше не нужны
                                        Image oldImage = _pictureBox.Image;
                                        // The new bitmap is assigned before the old one is
                                        // disposed, so the picture box never shows a disposed
                                        // image.
                                        _pictureBox.Image = DestImage;
                                        if (oldImage != null)
                                        {
                                            oldImage.Dispose();
                                        }
                                        gImage.Dispose();
                                        g.Dispose();
                                        // The received image can be released because its pixels
                                        // were copied into DestImage.
                                        img.Dispose();
                                    }));

                            // Установка соответствующего изображения на кнопки
                            _armedButton.Invoke(new EventHandler(
                                    delegate
                                    {
                                        Image oldImage = _armedButton.BackgroundImage;
                                        // State 1 or 3 gives the DropU image and any other value
                                        // gives TakeU.
                                        if (_state == 1 || _state == 3)
                                        {
                                            _armedButton.BackgroundImage = Properties.Resources.DropU;
                                        }
                                        else
                                        {
                                            _armedButton.BackgroundImage = Properties.Resources.TakeU;
                                        }
                                        oldImage.Dispose();
                                    }));
                         

                            _recordButton.Invoke(new EventHandler(
                                    delegate
                                    {
                                        Image oldImage = _recordButton.BackgroundImage;
                                        // State 2 or 3 gives the ProcRecU image, so a state of 3
                                        // changes both buttons.
                                        if (_state == 2 || _state == 3)
                                        {
                                            _recordButton.BackgroundImage = Properties.Resources.ProcRecU;
                                        }
                                        else
                                        {
                                            _recordButton.BackgroundImage = Properties.Resources.StartRecU;
                                        }
                                        oldImage.Dispose();
                                    }));
                        }
                    }
            }
            // При устранении потока - сообщение
            catch (ThreadAbortException e)
            {
                // Stop calls Abort without a state object, so ExceptionState is null and only the
                // end-of-work text appears.
                MessageBox.Show(Properties.Resources.EndWorkString + (string)e.ExceptionState);
            }
            // В случае получения исключения от откл. сервера - сообщаем
            catch (Exception e)
            {
                // Connection failures, a non-numeric id or any other error end the thread after
                // showing the exception text.
                MessageBox.Show(e.ToString());
            }
            // Поток закончил работу, как бы он ни вышел
            finally
            {
                // IsWorking therefore reports false after errors and early returns as well as
                // after Stop.
                _isWorking = false;
            }
        }

        /// <summary>
        /// Свойство IsWorking
        /// </summary>
        public bool IsWorking
        {
            get
            {
                return _isWorking;
            }
        }

        /// <summary>
        /// Команда с экрана
        /// </summary>
        public VideoCommands Command
        {
            get
            {
                return _command;
            }

            set
            {
                lock (this)
                {
                    // Takes the same lock as the frame loop's read-and-reset, so the new command
                    // is either sent with the next request or kept until the one after.
                    _command = value;
                }
            }
        }

        /// <summary>
        /// Состояние сервера
        /// </summary>
        public Int32 State
        {
            get
            {
                // Holds the state from the most recent frame request, or 0 before the first one
                // completes.
                return _state;
            }

        }

        /// <summary>
        /// Номер выбраноой камеры
        /// </summary>
        public Int32 CameraChoice
        {
            get
            {
                return _cameraChoice;
            }

        }

        /// <summary>
        /// Профиль соединения
        /// </summary>
        public Profile Profile
        {
            get
            {
                return _profile;
            }
        }
    }
}
