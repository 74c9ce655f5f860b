/*
 * Error kinds for resource launches, covering desktops, session limits, removal, licensing and
 * workstations.
 */
namespace Dazzle.Model {
    public enum ErrorType {
        UnavailableDesktop,
        SessionLimitExceeded,
        AppRemoved,
        NotLicensed,
        CouldNotConnectToWorkstation,
        WorkstationInMaintenance
    }
}
