using System;
using System.Collections;
using System.IO;

namespace JallaRia
{
    /// <summary>
    /// Definition for Located Annotation Object.
    /// </summary>
    public class DramevanObject
    {
        public DramevanObjectType Type;
        /// <summary>
        /// Get object id of Located Annotation.
        /// </summary>
        public String Id;
        public Int32 State;
        /// <summary>
        /// A list of coordinations of object(s).
        /// </summary>
        public ArrayList Coordinates;
        public ObjectProperty Property;
        public String FileName;
        public Stream FileBin;
        public String Subject;
        public String Author;

        /// <summary>
        /// Coordinates and Property start non-null, while Id, FileName, Subject and Author stay
        /// null until assigned.
        /// </summary>
        public DramevanObject()
        {
            FileBin = null;
            State = 0;
            Coordinates = new ArrayList();
            Property = new ObjectProperty();
        }
    }
}
