/*
 * Runs version-migration steps when the application version is newer than the version recorded
 * earlier. Each Updater carries from/to version strings and exposes them as numbers through
 * RAHelper.ParseVersion. The manager picks the updaters whose From is at or above the recorded
 * version, runs them in ascending From order, and stops at the first one that reports failure.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.App
{
    public abstract class Updater
    {
        public string FromVersion { get; set; }
        public double From { get { return RAHelper.ParseVersion(FromVersion); } }
        public string ToVersion { get; set; }
        public double To { get { return RAHelper.ParseVersion(ToVersion); } }
        public Updater(string fromVersion, string toVersion)
        {
            FromVersion = fromVersion;
            ToVersion = toVersion;
        }
        /// <summary>
        /// The base implementation reports failure, so an updater that does not override this stops
        /// the chain when it runs.
        /// </summary>
        public virtual bool Update() { return false; }
    }

    public class UpdaterManager
    {
        private RAApp _app;
        public List<Updater> Updaters { get; set; }

        public UpdaterManager(RAApp app)
        {
            _app = app;
            Updaters = new List<Updater>();
        }

        public void Add(Updater updater)
        {
            Updaters.Add(updater);
        }

        public bool Update()
        {
            // Stays true when no migration is needed or no updaters are registered.
            bool b = true;
            var recordVersion = RAHelper.ParseVersion(_app.RecordVersion);
            if (RAHelper.ParseVersion(_app.Version) > recordVersion)
            {
                RALogger.Debug("Update from {0} to {1}", _app.RecordVersion, _app.Version);
                if (Updaters != null && Updaters.Count > 0)
                {
                    // Only From is compared, never To. Example: recorded version parses to 1 and
                    // updaters have From 2, 1 and 0.5; the 1 and 2 updaters run in that order and
                    // 0.5 is skipped. OrderBy is stable, so equal From values keep their insertion
                    // order.
                    var all = from element in Updaters where element.From >= recordVersion orderby element.From select element;
                    List<Updater> vs = all.ToList<Updater>();

                    foreach (var updater in vs)
                    {
                        RALogger.Debug("{0} {1} => {2}", updater.GetType().Name, updater.FromVersion, updater.ToVersion);
                        b = updater.Update();
                        // The first failing updater ends the loop, and its false becomes the
                        // result.
                        if (!b)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                RALogger.Debug("Record Version {0}, App Version {1}", _app.RecordVersion, _app.Version);
            }
            return b;
        }
    }
}
