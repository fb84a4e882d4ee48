/*
 * Pairs success and error actions for storage calls; a null success becomes a no-op, while error
 * may stay null.
 */
using System;

public class StorageCallback
{
    public Action success;
    public Action error;

    public StorageCallback(Action onSuccess, Action onError)
    {
        if (onSuccess == null) onSuccess = EmptySuccess;

        success = onSuccess;
        error = onError;
    }

    public void EmptySuccess() { }
}
