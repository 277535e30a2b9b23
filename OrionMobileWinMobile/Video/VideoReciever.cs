/*
 * Plays back a recorded camera video into a PictureBox by requesting frames one by one over HTTP
 * from a worker thread. Start launches Run, which first authorizes a /play request to get a
 * playback ID and frame count, then loops asking for the next frame and drawing it on the UI
 * thread. Speed, Direction, IsPaused, IsStep and IsMagnifier are set from outside while the loop
 * runs and steer which frame is requested and whether zoom parameters are added. Stop sends a stop
 * request with the ID, closes the connection and aborts the thread; the loop calls it itself when
 * the frame number leaves the record.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using OrionMobileWinMobile.DataSender;
using OrionMobileWinMobile.Tools;
using OrionMobileWinMobile.Profiles;

namespace OrionMobileWinMobile.Video
{
    public class VideoReciever
    {
        private PictureBox _pictureBox;
        private int _camChoice;
        private int _recChoice;
        /// <summary>
        /// Stays -1 until the server returns a playback ID; while it is -1, the loop repeats the
        /// authorization handshake.
        /// </summary>
        private int _id;

        private int _frameCount;
        private int _frameNumber;
        private int _direction;
        private int _speed;

        /// <summary>
        /// The picture box size is captured once here, and every frame is scaled to it.
        /// </summary>
        private int _widthPaint;
        private int _heightPaint;
        
        private HttpDataSender _dataSender;
        
       	private bool _isWorking;
		private bool _isMagnifier;
		private bool _isPaused;
        private bool _isStep;

        private Thread _thread;

        private TimeChoice _timeChoice;
        private string _dateString;
        private string _timeString;

        private Magnifier _magnifier;
        
        private Profile _profile;

        public VideoReciever(PictureBox pb, int cameraChoice, int recordChoice, Profile p, TimeChoice timeChoice, string dateStr, string timeStr)
        {
            _pictureBox = pb;
            _camChoice = cameraChoice;
            _recChoice = recordChoice;
            
            _profile = p;

            _widthPaint = _pictureBox.Width;
            _heightPaint = _pictureBox.Height;

            _dataSender = new HttpDataSender(_profile.IP, _profile.Port, _profile.PacketSize);
            
            _isWorking = false;
            _isPaused = false;

            _id = -1;
            _frameNumber = 0;
            _direction = 1;
            _speed = 1;

            _timeChoice = timeChoice;
            _timeString = timeStr;
            _dateString = dateStr;
            
            _magnifier = new Magnifier(_profile.ImageSize.Width, _profile.ImageSize.Height);
        }
        public void Start()
        {
            _isWorking = true;

            _thread = new Thread(new ThreadStart(Run));
            _thread.Start();
        }

        public void Stop()
        {
            // The record's end has stopped it already
            if (!_isWorking)
            {
                return;
            }
            _isWorking = false;
            // Gives the loop a second to see the cleared flag before the stop request is sent.
            Thread.Sleep(1000);
            try
            {
                string request = "/stopplayvideo?ID=" + _id;
                int recieveCode;
                _dataSender.SendRequestStringResponse(request, "", "", out recieveCode);
                _dataSender.Close();
                // When Stop is called from the loop itself, this aborts the current thread, so
                // control passes to the ThreadAbortException handler below, which shows the
                // end-of-work message.
                _thread.Abort();
                _thread.Join();
            }
            catch (ThreadAbortException tae)
            {
                tae.ToString();
                MessageBox.Show(OrionMobileWinMobile.Properties.Resources.EndWorkString);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.ToString(),OrionMobileWinMobile.Properties.Resources.ErrorString);
            }
        }

		private void Run()
		{
			try
			{
				// If the connection fails, the thread ends without a message.
				if(!_dataSender.Connect())
				{
					return;
				}

				string key = "";
				while (_isWorking)
				{
					if (_id == -1)
					{
						string request = "/play";

						request += "?CameraChoice=" + _camChoice + "&RecordChoice=" + _recChoice + 
							       "&Frame=" + -1 + "&ID=" + -1 + "&Height=" + _profile.ImageSize.Height + 
							       "&Width=" + _profile.ImageSize.Width + "&Quality=" + _profile.ImageQuality + 
								  "&TimeChoice=" + (int)_timeChoice + "&Date=" + _dateString + "&Time=" +
								  _timeString;

						string answerString = "";
						int recieveCode;

						// The first request carries no authorization; the WWW-Authenticate value
						// from its reply is kept as the challenge.
						key = _dataSender.SendRequestStringResponse(request, "", 
							"WWW-Authenticate", out recieveCode);

						Authorizer autor = new Authorizer(key);

                        // The challenge, login and result of Profile.DecodePassword build the
                        // authorization that is sent with the same request again and reused for
                        // every frame request.
                        key = autor.GetAuthorizationRequest("/play", _profile.Login, Profile.DecodePassword(_profile.Password));

						answerString = _dataSender.SendRequestStringResponse(request, key,
							"WWW-Authenticate", out recieveCode);							

						// Any code other than 200 shows an error and ends the thread.
						if (recieveCode != 200)
						{
							MessageBox.Show(OrionMobileWinMobile.Properties.Resources.AuthorizationErrorString,OrionMobileWinMobile.Properties.Resources.ErrorString);
							return;
						}

						try
						{
							// The reply begins with the ID and the frame count, each followed by
							// an ampersand: "17&350&..." gives ID 17 and 350 frames. If parsing
							// fails the ID stays -1, so the next pass repeats the handshake.
							int offsetFin = answerString.IndexOf("&");
							string idStr = answerString.Substring(0, offsetFin);

							int offset = answerString.IndexOf("&", offsetFin + 1);
							string countStr = answerString.Substring(offsetFin + 1, offset - offsetFin - 1);

							_id = Int32.Parse(idStr);
							_frameCount = Int32.Parse(countStr);
						}
						catch(Exception)
						{
							MessageBox.Show(OrionMobileWinMobile.Properties.Resources.ParseErrorString,OrionMobileWinMobile.Properties.Resources.ErrorString);
						}
					}

					if (!_isPaused)
					{
                        // In step mode one frame is fetched and then playback pauses until
                        // IsPaused is cleared.
                        if (_isStep)
                        {
                            _isPaused = true;
                        }
                        // With the magnifier on, the frame number holds still so the same frame is
                        // requested again with new zoom parameters.
                        if (!_isMagnifier)
                        {
                            _frameNumber += _speed * _direction;
                        }

						// With speed 2 and direction -1, frame 1 goes to -1 and playback stops;
						// reaching 0 ends it too.
						if (_frameNumber >= _frameCount || _frameNumber <= 0)
						{
                            Stop();
						}

						string request1 = "/play?";

						request1 += "CameraChoice=" + _camChoice + "&RecordChoice=" + _recChoice +
							"&Frame=" + _frameNumber + "&ID=" + _id + "&Height=" + _profile.ImageSize.Height +
							"&Width=" + _profile.ImageSize.Width + "&Quality=" + _profile.ImageQuality;

                        if (_isMagnifier)
                        {
                            request1 += _magnifier.GetRequest();
                        }

                        int recieveCode;

                        // A null image is skipped; the frame number has already moved on, so the
                        // next pass asks for the following frame.
                        Image img = _dataSender.SendRequestImageResponse(request1, key,
                            "WWW-Authenticate", out recieveCode);

                        if (img == null)
                        {
                            continue;
                        }

						// Drawing runs on the UI thread through Invoke, and the worker waits until
						// it finishes.
						_pictureBox.Invoke(new EventHandler(
							delegate
							{
                                Graphics graphics = Graphics.FromImage(img);
								
                                Image res = new Bitmap(_widthPaint, _heightPaint);

                                Graphics g = Graphics.FromImage(res);

                                // Scales the whole received frame, at the profile's image size,
                                // onto a bitmap of the captured picture box size.
                                g.DrawImage(img, new Rectangle(0, 0, _widthPaint, _heightPaint),
                                    new Rectangle(0, 0, _profile.ImageSize.Width, _profile.ImageSize.Height), GraphicsUnit.Pixel);

                                // The previous frame and the received image are done with
                                Image old = _pictureBox.Image;
                                _pictureBox.Image = res;
                                if (old != null)
                                {
                                    old.Dispose();
                                }
                                g.Dispose();
                                graphics.Dispose();
                                img.Dispose();

							}
						));

					}
				}
			}
			// Stop ends the thread: not an error
			catch (ThreadAbortException)
			{
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString(), OrionMobileWinMobile.Properties.Resources.ErrorString);
			}
		}
				
		/// <summary>
		/// Moves the magnifier at most one 10-pixel step on each axis toward p, and only while the
		/// magnifier is on.
		/// </summary>
		public void MoveMagnifier(Point p)
		{
            if (!_isMagnifier)
            {
                return;
            }
			
			Point last = _magnifier.Position;
			if (last.X < p.X)
			{
				_magnifier.MoveRight();
			}

			// X is checked again after the right move, so a target closer than one step is passed
			// and then stepped back: from 0 toward 5, X goes to 10 and back to 0.
			Point cur = _magnifier.Position;
			if (cur.X > p.X)
			{
				_magnifier.MoveLeft();
			}
			cur = _magnifier.Position;
			if (cur.Y < p.Y)
			{
				_magnifier.MoveDown();
			}
			if (_magnifier.Position.Y > p.Y)
			{
				_magnifier.MoveUp();
			}
		}

    	public bool IsMagnifier
    	{
    		get { return _isMagnifier; }
    		set { _isMagnifier = value; }
    	}

    	public bool IsPaused
    	{
    		get { return _isPaused; }
    		set { _isPaused = value; }
    	}

    	public int Speed
    	{
    		get { return _speed; }
    		set { _speed = value; }
    	}

        public bool IsStep
        {
            get { return _isStep; }
            set { _isStep = value; }
        }

    	public int Direction
    	{
    		get { return _direction; }
    		set { _direction = value; }
    	}

    	public Magnifier Magnifier
    	{
    		get { return _magnifier; }
    	}
    }
}
