/*
 * Lazily created singleton that chooses the platform backend once: IOSPlatformServices on mobile
 * and SteamPlatformServices otherwise. checkStatutIsUp only logs an error, and only when Steam
 * should be used but SteamManager is not initialized.
 */
using UnityEngine;
using Steamworks;

public class PlatformIntegrationManager {
    private static PlatformIntegrationManager instance;
    public IPlatformServices platformService;

    public static PlatformIntegrationManager Instance {
        get {
            if (instance == null) {
                instance = new PlatformIntegrationManager();
            }
            return instance;
        }
    }

    private PlatformIntegrationManager() {
        if (DevUtils.isMobile()) {
            platformService = new IOSPlatformServices();
        } else {
            platformService = new SteamPlatformServices();
        }
    }

    public void checkStatutIsUp() {
        if (DevUtils.shouldUseSteam() && !SteamManager.Initialized) {
            Debug.LogError("platform " + platformService.GetPlatformName() + " is not up");
        }
    }
}
