/*
 * Holds a template's id and text as plain properties, with no conversion from a table.
 */
namespace WpfApplication3.global
{
    /// <summary>
    /// A message template (asterisk.quadetro_Templates).
    /// </summary>
    public class Templatee
    {
        int id;
        string textTemplate;
        public int Id { get => id; set => id = value; }
        public string TextTemplate { get => textTemplate; set => textTemplate = value; }
    }
}
