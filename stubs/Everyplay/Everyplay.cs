// Stand-in for the Everyplay recording plug-in: this host has no face camera, so a permission request is answered refused.
using System;

public static class Everyplay
{
    static bool faceCamPermissionGranted;

    public static event Action<bool> FaceCamRecordingPermission;

    public static bool FaceCamIsRecordingPermissionGranted() { return faceCamPermissionGranted; }

    public static void FaceCamRequestRecordingPermission() {
        faceCamPermissionGranted = false;
        if (FaceCamRecordingPermission != null) FaceCamRecordingPermission(faceCamPermissionGranted);
    }
}
