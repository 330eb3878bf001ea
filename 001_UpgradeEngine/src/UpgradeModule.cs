/*
 * Brings a SQLite database file to a target schema and reports progress through one event.
 * UpgradeMgr loads the current schema and compares it with the target. If they match, it only runs
 * update scripts. Otherwise it builds a LatestDbUpgrade from the two schemas' text, forwards that
 * upgrader's progress reports rescaled into its own range, checks the resulting schema, and
 * vacuums the file. Cancel sets a flag that NotifyProgress acts on at the next report, and also
 * asks the active upgrader to cancel.
 */
using System;
using System.Data.SQLite;
using System.Data.Common;

namespace UpgradeEngine
{
    /// <summary>
    /// An upgrader whose start and target schemas are whatever SQL text the caller assigns to the
    /// two properties before upgrading.
    /// </summary>
    public class LatestDbUpgrade : BasicDbUpgrader
    {
        public string StartDbSchemaSql { get; set; }

        public string LatestDbSchemaSql { get; set; }

        protected override string GetFromSchemaSql()
        {
            return StartDbSchemaSql;
        }

        protected override string GetToSchemaSql()
        {
            return LatestDbSchemaSql;
        }
    }

    /// <summary>
    /// Runs one upgrade at a time; the _busy, _cancelled and _progress fields are shared between
    /// UpgradeDB, Cancel and NotifyProgress.
    /// </summary>
    public class UpgradeMgr
    {
        /// <summary>
		/// Raised after any upgrade progress was made.
        /// </summary>
		public event DbUpgradeProgressEventHandler DbUpgradeProgress;

		bool _busy = false;
        bool _cancelled = false;
		int _progress = 0;
        /// <summary>
        /// Kept after an upgrade finishes, so Cancel can still reach the last upgrader.
        /// </summary>
        IDbUpgrader currentUpgrader = null;

		/// <summary>
        /// Gets whether the upgrader is busy upgrading. You can't start a new upgrade
		/// while the current upgrade is still underway.
		/// </summary>
		/// <value><strong>true</strong> if is busy; otherwise, <strong>false</strong>.</value>
		public bool IsBusy {
			get { return _busy; }
		}

        /// <summary>
		/// Uprades the DB schema. This method is synchornous.
        /// </summary>
        public void UpgradeDB(string dbPath, string dbUpdatePath, DbSchema targetSchema)
        {
            try
            {
				// The flags are reset first so a Cancel left over from an earlier run does not
				// stop this one.
				_busy = true;
                _cancelled = false;
                _progress = 0;
				
				NotifyProgress(DbUpgradeProgressEventArgs.ReadingSchema(_progress, dbPath));
                DbSchema dbSchema = DbSchema.Load(dbPath);
				// When the file already has the target schema, no schema upgrade or vacuum runs;
				// only the update scripts at dbUpdatePath are applied.
				if (dbSchema.Equals(targetSchema))
				{
                    try
                    {
                        currentUpgrader = new LatestDbUpgrade();

                        currentUpgrader.RunUpdateScripts(dbPath, dbUpdatePath);
                    }
                    catch(Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                        System.Console.WriteLine(ex.StackTrace);
                    }
					_busy = false;
					NotifyProgress(DbUpgradeProgressEventArgs.Done());
					return;
				}

                NotifyProgress(DbUpgradeProgressEventArgs.ComputingUpgradePath(10));
                // Find the upgrade path
                currentUpgrader = new LatestDbUpgrade()
                                        {
                                            StartDbSchemaSql = dbSchema.ToString(),
                                            LatestDbSchemaSql = targetSchema.ToString()
                                        };

                NotifyProgress(DbUpgradeProgressEventArgs.CreatingCloneDB(20));
                
                _progress = 25;
                // The upgrader's own 0–100 progress is mapped onto 25–85 of the overall range.
                double step = 60;
                NotifyProgress(DbUpgradeProgressEventArgs.UpgradingDB(_progress, currentUpgrader.Name));
                // Intercept the DbUpgradeProgress event to modify args.Progress value
                DbUpgradeProgressEventHandler interceptor = delegate(object sender, DbUpgradeProgressEventArgs ev) {
                        // The upgrader's own Done report is dropped, so subscribers see Done only
                        // once, from this method. Other reports are rescaled: 50 becomes 25 + 60 ×
                        // 50 / 100 = 55.
                        if (ev.State != DbUpgradeState.Done) {
						    ev.Progress = (int)(_progress + step * ev.Progress / 100.0);
						    NotifyProgress(ev);
                        }
					};
                currentUpgrader.DbUpgradeProgress += interceptor;
                try {
				    currentUpgrader.Upgrade(dbPath, dbUpdatePath);
                } finally {
			        // Unsubscribing in finally keeps the interceptor from reporting into a later
			        // run, even when Upgrade throws.
			        currentUpgrader.DbUpgradeProgress -= interceptor;
                }
				
				// Ensure successful update
                if (!DbSchema.Load(dbPath).Equals(currentUpgrader.ToSchema))
                {
					_busy = false;
                    throw DbUpgradeException.UpgraderModuleFailure(currentUpgrader.Name);
                }

                _progress += (int)step;
				_progress = 90;
                // Vacuuming rebuilds the file after the schema changes, which reclaims free pages.
                NotifyProgress(DbUpgradeProgressEventArgs.DefragmentingDB(_progress, dbPath));
                // Defragment the DB
				VacuumDB(dbPath);
				
				_busy = false;
				NotifyProgress(DbUpgradeProgressEventArgs.Done());
            }
            catch (DbUpgradeException ex)
            {
				_busy = false;
                // A cancellation is reported as Cancelled and not rethrown, so the caller returns
                // normally. Every other DbUpgradeException is reported as Failed and rethrown.
                if (ex.Error == DbUpgradeError.Cancelled) {
                    _cancelled = false;
                    NotifyProgress(DbUpgradeProgressEventArgs.Cancelled());
                }
                else {
				    NotifyProgress(DbUpgradeProgressEventArgs.Failed(ex));
				    throw;
                }
            }
            catch (Exception ex)
            {
				// _busy is cleared before the Failed report, so NotifyProgress cannot raise
				// Cancelled while that report is sent.
				_busy = false;
				NotifyProgress(DbUpgradeProgressEventArgs.Failed(ex));
				throw;
            }
        }

        public void Cancel()
        {
            _cancelled = true;
            // The flag alone takes effect only at the next progress report. Forwarding the request
            // lets the running upgrader stop on its own terms as well.
            if (currentUpgrader != null) {
                currentUpgrader.Cancel();
            }
        }

        void VacuumDB(string dbPath)
        {
			// The page size and UTF-16 encoding are set on the connection that runs VACUUM.
			DbConnectionStringBuilder connectionStringBuilder = new SQLiteConnectionStringBuilder
																	{
																		DataSource = dbPath,
                                                                        PageSize = 4096,
                                                                        UseUTF16Encoding = true
																	};
            using (SQLiteConnection connection = new SQLiteConnection(connectionStringBuilder.ConnectionString))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("VACUUM;", connection))
                    command.ExecuteNonQuery();
            }
        }
		
        void NotifyProgress(DbUpgradeProgressEventArgs e)
        {
            DbUpgradeProgress?.Invoke(this, e);
			// Cancellation takes effect only here, after subscribers have run, so an upgrade stops
			// at its next progress report rather than immediately. The final report (Done, Failed
			// or Cancelled) comes once the upgrade is no longer busy and never throws.
			if (_busy && _cancelled) {
				throw DbUpgradeException.Cancelled();
			}
        }
    }
}
