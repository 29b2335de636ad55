/*
 * Wraps LicenseValidator calls for the machining feature and an internal feature, returning plain
 * booleans and turning every caught exception into a log line. IsValidLicense and ReleaseLicense
 * share static state. Each logs its outcome only on its first run in the process. The expiration
 * date text is filled by a successful first check and cleared on release. HasInternalLicense
 * requires the machining license first, then reads the internal feature and releases it
 * afterwards, while IsTrial only reads license information.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Services;

namespace DRAVEVIO.Robotics.Process.App
{
    public class LicenseChecker
    {
        /// <summary>
        /// Static, so the found or not-found message appears once per process; ReleaseLicense does
        /// not reset it, so a check made after a release logs nothing.
        /// </summary>
        private static bool _LicenseInfoDisplayed = false;
        private static bool _LicenseReleaseDisplayed = false;
        /// <summary>
        /// Holds the short date text from the first successful check and is emptied by
        /// ReleaseLicense.
        /// </summary>
        private static string _ExpirationDate = string.Empty;
        private const string kFeatureMachining = "Machining_PowerPac";
        private const string kFeatureInternal = "Internal";

        public static bool IsValidLicense()
        {
            // Stays false if IsValidLicenseAvailable throws, so the catch then returns false.
            bool black = false;
            LicenseInformation licenseInfo = default(LicenseInformation);
            try
            {
                black = LicenseValidator.IsValidLicenseAvailable(kFeatureMachining);
                if (!_LicenseInfoDisplayed)
                {
                    if (black)
                    {
                        // Details are fetched only on the first call and only when the license is
                        // valid, so later calls cost just the availability check.
                        LicenseValidator.GetLicenseInformation(kFeatureMachining, ref licenseInfo);
                        _ExpirationDate = licenseInfo.ExpirationDate.ToShortDateString();
                        Logger.AddMessage(new LogMessage("Found license: Machining_PowerPac License valid until: " + _ExpirationDate, "License", LogMessageSeverity.Information));
                    }
                    else
                    {
                        Logger.AddMessage(new LogMessage("Not Found license: Machining_PowerPac", "License", LogMessageSeverity.Information));
                    }
                    _LicenseInfoDisplayed = true;
                }
                return black;
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage(ex.Message, "License", LogMessageSeverity.Information));
                return black;
            }
        }

        public static bool IsTrial()
        {
            LicenseInformation licenseInfo = default(LicenseInformation);
            try
            {
                if (LicenseValidator.GetLicenseInformation(kFeatureMachining, ref licenseInfo))
                {
                    // A trial counts only while it is still valid; an invalid trial returns false,
                    // as does any failure to read the information.
                    return licenseInfo.IsTrial && licenseInfo.IsValid;
                }
            }
            catch (Exception ex)
            {
                RALogger.Debug("IsTrail: {0}", ex.Message);
            }
            return false;
        }

        public static bool HasInternalLicense()
        {
            bool result = false;
            LicenseInformation licenseInfo = default(LicenseInformation);
            try
            {
                result = LicenseValidator.IsValidLicenseAvailable(kFeatureMachining);
                if (result)
                {
                    LicenseValidator.GetLicenseInformation(kFeatureInternal, ref licenseInfo);
                    result = licenseInfo.IsValid;
                }

                // The internal feature is released after being read, whether or not it was valid.
                LicenseValidator.ReleaseLicense(kFeatureInternal);
            }
            catch (Exception ex)
            {
                RALogger.Debug(ex.Message);
            }
            return result;
        }

        public static void ReleaseLicense()
        {
            try
            {
                LicenseValidator.ReleaseLicense(kFeatureMachining);
                _ExpirationDate = string.Empty;
                // The release itself runs on every call, but its message is logged once per
                // process.
                if (!_LicenseReleaseDisplayed)
                {
                    Logger.AddMessage(new LogMessage("LicenseRelease: Machining_PowerPac", "License", LogMessageSeverity.Information));
                    _LicenseReleaseDisplayed = true;
                }
            }
            catch (Exception ex2)
            {
                Logger.AddMessage(new LogMessage(ex2.Message, "License", LogMessageSeverity.Information));
                return;
            }
        }
    }
} 
