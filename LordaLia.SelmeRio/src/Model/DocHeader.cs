/*
 * Holds a document's name, description and user filter key, and keeps the constructor values so
 * that IsChanged can tell whether any of them has been edited since.
 */
namespace LordaLia.SelmeRio.Model
{
    public class DocHeader
    {
        readonly string _nameOld;
        readonly string _descriptionOld;
        readonly string _userFilterKeyOld;

        // ReSharper disable once UnusedMember.Local
        DocHeader(){}

        public DocHeader(string name, string description, string userFilterKey = "")
        {
            Name = name;
            Description = description;
            UserFilterKey = userFilterKey;

            _nameOld = name;
            _descriptionOld = description;
            _userFilterKeyOld = userFilterKey;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string UserFilterKey { get; set; }

        /// <summary>
        /// Compares by string equality, so setting a property back to its original text counts as
        /// unchanged. After the parameterless constructor, the stored originals are null.
        /// </summary>
        public bool IsChanged()
        {
            return _nameOld != Name || _descriptionOld != Description || _userFilterKeyOld != UserFilterKey;
        }
    }
}
