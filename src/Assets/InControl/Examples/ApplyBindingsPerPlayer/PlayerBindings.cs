/*
 * Lazily creates one shared Bindings object, loading it from PlayerPrefs under a fixed key on
 * first access and otherwise using the defaults. SaveBindings serializes the current set back
 * under that same key.
 */
using UnityEngine;
using InControl;

using System.Text;
using GamepadBinding;


public class PlayerBindings
{
    string saveData;

    public Bindings bindings;

    private static PlayerBindings instance;

    public static PlayerBindings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerBindings();
                instance.LoadBindings();
                
            }

            return instance;
        }
    }

    
    void SaveBindings()
    {
        saveData = bindings.Save();
        PlayerPrefs.SetString("DR_BINDING_BETA", saveData);
    }

    void LoadBindings()
    {
        if (PlayerPrefs.HasKey("DR_BINDING_BETA"))
        {
            saveData = PlayerPrefs.GetString("DR_BINDING_BETA");
            // Defaults are built before Load, so the saved data is layered onto a fully configured
            // set that already has its listen options.
            bindings = Bindings.CreateWithDefaultBindings();
            bindings.Load(saveData);
            
        }
        else
        {
            bindings = Bindings.CreateWithDefaultBindings();
            
        }
    }
}
