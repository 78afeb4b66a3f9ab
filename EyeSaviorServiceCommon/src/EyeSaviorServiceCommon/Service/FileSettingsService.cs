/*
 * Keeps settings in an in-memory dictionary and saves them as a serialized file under the common
 * application data folder. Load, save, GetValue, SetValue and ContainsKey each take the same
 * one-slot semaphore, so they never overlap. SetValue changes only memory, then removes any
 * pending save message and queues a new one two seconds ahead, so a quick series of writes pushes
 * the save back. Suspending saves on a background task; resuming reloads the file and publishes an
 * AllData notification.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Os;
using EyeSaviorCommon.Service;
using EyeSaviorCommon.Serialization;
using EyeSaviorCommon.Wcf;
using EyeSaviorServiceCommon.Wcf;
using Prism.Events;
using Resources;

namespace EyeSaviorServiceCommon.Service
{
	public class FileSettingsService : ISettingsService, IDisposable
	{
		static readonly ILog LOGGER = LogManager.GetLogger(typeof(FileSettingsService));

		private const int SETTINGS_SERIALIZATION_DELAY_MILLISECONDS = 2000;

		private Dictionary<string, object> _settings = new Dictionary<string, object>();
		/// <summary>
		/// Count 1 makes this a mutual-exclusion lock around _settings and the file.
		/// </summary>
		private SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1);
		private Handler _handler;
		private IEventAggregator _eventAggregator;
		/// <summary>
		/// Null until the first SetSuspended call, so that first call always counts as a change.
		/// </summary>
		private bool? _isSuspendedCache = null;

		public FileSettingsService(IEventAggregator eventAggregator)
		{
			
			LOGGER.Debug("FileSettingsService");
			_eventAggregator = eventAggregator;

			_handler = new SaveHandler(this);
			LoadState();
		}

		/// <summary>
		/// Установка параметра Suspend.
		/// </summary>
		/// <param name="isSusp">True иф сервис находится в состоянии паузы.</param>
		public void SetSuspended(bool isSusp)
		{
			try
			{
				// A repeated call with the same value does nothing; for example, true followed by
				// true saves only once.
				var updateNotify = (!_isSuspendedCache.HasValue || !_isSuspendedCache.Value.Equals(isSusp));
				_isSuspendedCache = isSusp;
				if (!isSusp && updateNotify)
				{
					// When the file exists and parses, this replaces the whole dictionary,
					// dropping in-memory values that were not yet saved.
					LoadState();
					Task.Run(NotificateUiAppSettingsChanged);
				}
				else if(isSusp && updateNotify)
				{
					Task.Run(SaveState);
				}
			}
			catch (Exception e)
			{
				LOGGER.Error("APP02:", e);
			}

		}

		public T GetValue<T>(string key)
		{
			using (var semaphore = new SemaphoreSlimWrapper(_semaphoreSlim))
			{
				semaphore.Wait();
				if (_settings.ContainsKey(key))
				{
					return (T) _settings[key];
				}
				// A missing key yields default(T): 0, false or null.
				return default(T);
			}
		}

		public void SetValue<T>(string key, T value)
		{
			using (var semaphore = new SemaphoreSlimWrapper(_semaphoreSlim))
			{
				semaphore.Wait();
				_settings[key] = value;
			}
			
			// Called after the semaphore is released; the delayed save takes the semaphore again
			// when it runs.
			PerformCacheSave();
		}

		private void PerformCacheSave()
		{
			_handler.RemoveMessages(0);
			// Message 0 is the only one SaveHandler acts on. Removing it first keeps at most one
			// pending save from this path.
			_handler.SendEmptyMessageAtTime(0, DateTime.Now.AddMilliseconds(SETTINGS_SERIALIZATION_DELAY_MILLISECONDS).GetTicksMs(), true);
		}

		private void SaveStateInternal()
		{
			
			using (var semaphore = new SemaphoreSlimWrapper(_semaphoreSlim))
			{
				semaphore.Wait();
				try
				{

					var filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
						StringTable.GetText11(),
                        StringTable.GetText12());
					
					var data = _settings.SerializeToString();

					var dir = Path.GetDirectoryName(filename);

					if (!Directory.Exists(dir))
					{
						Directory.CreateDirectory(dir);
					}

					System.IO.File.WriteAllText(filename, data);

					// After every write, full control on the file is granted again to the account
					// named in the string table.
					var fileSystemAccessRule = new FileSystemAccessRule(StringTable.GetText13(), FileSystemRights.FullControl, AccessControlType.Allow);
					var currentFileSecurity = System.IO.File.GetAccessControl(filename);
					currentFileSecurity.SetAccessRule(fileSystemAccessRule);
					System.IO.File.SetAccessControl(filename, currentFileSecurity);
				}
				catch (Exception e)
				{
					// Failures are only logged, and the in-memory settings are left as they were.
					LOGGER.Error("APP03:", e);
				}
			}
		}

		private void LoadState()
		{
			LOGGER.Debug(StringTable.GetText15());
			using (var semaphore = new SemaphoreSlimWrapper(_semaphoreSlim))
			{
				semaphore.Wait();
				var filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
					StringTable.GetText11(),
                    StringTable.GetText12());
                
				// With no file, or on a parse error, the current dictionary is kept; at
				// construction that dictionary is empty.
				if (File.Exists(filename))
				{
					try
					{
						_settings = System.IO.File.ReadAllText(filename).DeserializeFromString<Dictionary<string, object>>();
					}
					catch (Exception e)
					{
						LOGGER.Error("APP04:", e);
					}
				}
			}
		}

		public bool ContainsKey(string key)
		{
			using (var semaphore = new SemaphoreSlimWrapper(_semaphoreSlim))
			{
				semaphore.Wait();
				return _settings.ContainsKey(key);
			}
		}

		public void Dispose()
		{
			LOGGER.Debug("Dispose() called.");
		}

		private void NotificateUiAppSettingsChanged()
		{
			_eventAggregator.GetEvent<NotificationEvent>().Publish(DataUpdatedEnum.AllData);
		}

		private void SaveState()
		{
			SaveStateInternal();
		}
		
		/// <summary>
		/// Runs the queued messages for the outer service; message 0 triggers the delayed save.
		/// </summary>
		private class SaveHandler : Handler
		{

			private FileSettingsService _fileSettingsService;

			public SaveHandler(FileSettingsService fileSettingsService)
			{
				_fileSettingsService = fileSettingsService;
			}

			protected override void HandleMessage(Message msg)
			{
				if (msg.What == 0)
				{
					_fileSettingsService.SaveStateInternal();
				}
			}
		}
	}
}
