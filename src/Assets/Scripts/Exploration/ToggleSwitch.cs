/*
 * Identifies a toggle switch by its id when serialized to XML; the switch type and activation grid
 * position are left out of the XML and kept only in memory.
 */
using System.Xml.Serialization;

public class ToggleSwitch
{
    public int toggleId;
    [XmlIgnoreAttribute]
    public ToggleSwitchType toggleSwitchType;
    [XmlIgnoreAttribute]
    public int posXOfActivation;
    [XmlIgnoreAttribute]
    public int posYOfActivation;

    public ToggleSwitch()
    {
    }

    public ToggleSwitch(int toggleId)
    {
        this.toggleId = toggleId;
    }
}
