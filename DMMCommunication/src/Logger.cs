/*
 * Writes timestamped lines to a log file in the temp directory, opening the file only on the first
 * Log call and only when Config turns logging on. If the base file name cannot be opened, numbered
 * suffixes are tried, and a failure to open or to write disables logging for good through the
 * failed flag. Close and the finalizer turn logging off and close the file.
 */
using System;
using System.IO;

namespace DMMCommunication
{
    public interface ILogger
    {
        bool Enabled
        {
            get;
        }

        void Log(string text);
    }

    public class Logger : ILogger
    {
        #region Private constants
        private const string _csLogFilename = "mylog.txt";
        private const string _csEnvTmpFirst = "tmp";
        private const string _csEnvTmpSecond = "temp";
		private const string _csTmpDefaultDir = "c:\\tmp";
        private const string _csPathDivider = "\\";
        /// <summary>
        /// When the base name cannot be opened, up to 10000 names are tried, each with a four-digit
        /// suffix from 0000 to 9999.
        /// </summary>
        private const int _csMaxId = 10000;
        private const string _csIdFormat = "0000";
        private const string _csDateTimeDivider = ".";
        private const string _csLogDivider = ":";
        private const char _ccZero = '0';
        private const string _csNewLine = "\n";
        #endregion

        #region Private Variables
        private bool _Initialized = false;
        private bool _Failed = false;
        private bool _bLogDateTime = true;
        private string _sPathFileName = String.Empty;
        private StreamWriter _Out = null;
		private bool _enabled = false;
        #endregion

        #region Constructor

        public Logger(string sLogFileName)
        {
            SetPathFileName(sLogFileName);
			// Logging is off unless Config turns it on. Even when it is on, no file is touched
			// until the first Log call.
			_enabled = new Config().LogEnabled;
        }

        /// <summary>
        /// This runs Close only if a file was actually opened.
        /// </summary>
        ~Logger()
        {
            if (_Initialized)
                Close();
        }

        #endregion
		#region Miscellaneous
		private void SetPathFileName(string sLogFileName)
		{
			// The directory is taken from the tmp variable, then from temp, then from the fixed
			// default, and a trailing backslash is added if missing. For example, tmp=C:\Temp with
			// name "dmm.log" gives "C:\Temp\dmm.log".
			string sTemp = Environment.GetEnvironmentVariable(_csEnvTmpFirst);
			if (sTemp == null)
			{
				sTemp = Environment.GetEnvironmentVariable(_csEnvTmpSecond);
			}
			if (sTemp == null)
			{
				sTemp = _csTmpDefaultDir;
			}
			if (!sTemp.EndsWith(_csPathDivider))
			{
				sTemp += _csPathDivider;
			}
			_sPathFileName = sTemp + sLogFileName;
		}

		public void Close()
		{
			// Logging is disabled first, so that once Enabled turns false, callers stop writing.
			// If no file was ever opened, _Out is null and the resulting exception is swallowed.
			_enabled = false;	// disable Logging.
			try
			{
				_Out.Close();
			}
			catch (Exception)
			{
			}
		}

        //
        // Create the output file.
        //
        private bool LogOpenFile(string filename)
        {
            try
            {
                // An existing log is appended to rather than overwritten, so several runs with the
                // same name end up in one file.
                if (File.Exists(filename))
                {
                    _Out = File.AppendText(filename);
                }
                else
                {
                    _Out = File.CreateText(filename);
                }
            }
            catch
            {
                return false;
            }

            return true;

        }



        //
        // Open/create output file and log this text within.
        //
        public void Log(string text)
        {
            // Create logfile on demand
            if (!_Initialized && !_Failed && _enabled)
            {
                // Try log file without any suffix
                if (LogOpenFile(_sPathFileName))
                {
                      _Initialized = true;
                }
                else
                {
                    // Try adding suffixes if the file cannot be opened
                    for (int i = 0; i < _csMaxId; i++)
                    {
                        // For example, if "C:\Temp\dmm.log" is locked, "C:\Temp\dmm.log0000" is
                        // tried next, then "...0001", and so on.
                        if (LogOpenFile(_sPathFileName + i.ToString(_csIdFormat)))
                        {
                            _Initialized = true;
                            break;
                        }
                    }
                    if (!_Initialized)
                    {
                        // When every name fails, this flag is never reset, so no later call tries
                        // to open a file again.
                        _Failed = true;
                    }
                }
            }

            if (_Initialized && !_Failed && _enabled)
            {
                // Pre-pend the time
                if (_bLogDateTime)
                {
                    DateTime d = DateTime.Now;
                    // The milliseconds are padded to three digits, so 7 ms is written as "007".
                    text = d.ToString() + _csDateTimeDivider + d.Millisecond.ToString().PadLeft(3, _ccZero) + _csLogDivider + text;
                }

                // Ensure a trailing linefeed
                if (!text.EndsWith(_csNewLine))
                {
                    text += _csNewLine;
                }

                try
                {
					// need to make sure that the text writer is thread safe...
					lock (_Out)
					{
						// Flushing after each line keeps the file up to date even if the process
						// ends abruptly.
						_Out.Write(text);
						_Out.Flush();
					}
                }
                catch (Exception)
                {
                    // A single write failure stops all further logging through Enabled.
                    _Failed = true;  // Log write failure
                }
            }
        }
        #endregion

        #region Properties
        public bool LogTime
        {
            get
            {
                return _bLogDateTime;
            }
            set
            {
                _bLogDateTime = value;
            }

        }
		
		public bool Enabled
		{
			// Callers check this before they build costly log text, so it is false both when
			// logging is turned off and after a failure.
			get {return (_enabled && (_Failed == false));}
		}
        #endregion
    }
}
