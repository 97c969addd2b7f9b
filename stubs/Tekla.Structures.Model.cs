// Stand-in for Tekla.Structures.Model, the Open API of Tekla Structures (the CAD system), which is
// not rebuilt here: a plain model that lets the program run. It is always connected, and the open
// model's objects stand in one static list, each object keeping its report properties and UDAs in
// one dictionary, so that a test can set up a model.
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    public class Model
    {
        public static readonly List<ModelObject> Objects = new List<ModelObject>();

        public bool GetConnectionStatus()
        {
            return true;
        }

        public ModelObjectSelector GetModelObjectSelector()
        {
            return new ModelObjectSelector();
        }

        public bool CommitChanges()
        {
            return true;
        }
    }

    public class ModelObjectSelector
    {
        public ModelObjectEnumerator GetAllObjects()
        {
            return new ModelObjectEnumerator(Model.Objects);
        }
    }

    public class ModelObjectEnumerator
    {
        private readonly List<ModelObject> objects;
        private int index = -1;

        public ModelObjectEnumerator(List<ModelObject> objects)
        {
            this.objects = new List<ModelObject>(objects);
        }

        public ModelObject Current
        {
            get { return objects[index]; }
        }

        public bool MoveNext()
        {
            index++;
            return index < objects.Count;
        }
    }

    public abstract class ModelObject
    {
        /// <summary>
        /// Report properties and UDAs by name: a text is a string, a number a double.
        /// </summary>
        public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public bool GetReportProperty(string name, ref string value)
        {
            object property;
            if (!Properties.TryGetValue(name, out property) || !(property is string))
            {
                return false;
            }
            value = (string)property;
            return true;
        }

        public bool GetReportProperty(string name, ref double value)
        {
            object property;
            if (!Properties.TryGetValue(name, out property) || !(property is double))
            {
                return false;
            }
            value = (double)property;
            return true;
        }

        public bool SetUserProperty(string name, string value)
        {
            Properties[name] = value;
            return true;
        }
    }

    public class Part : ModelObject
    {
    }

    public class BoltGroup : ModelObject
    {
    }

    public class ReferenceModelObject : ModelObject
    {
    }

    public class Assembly : ModelObject
    {
    }
}
