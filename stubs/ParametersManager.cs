// Stand-in for the drive's parameter model: models of named groups of parameters, each parameter a
// set of named attributes, filled from a data file. A parameter that stands in several groups is
// one object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Attributes
{
    public interface IAttribute
    {
        string AsString();

        bool AsBoolean();

        void ChangeFrom(object sender, object value);
    }

    public class ParameterAttribute : IAttribute
    {
        private string value;

        public ParameterAttribute(string value)
        {
            this.value = value;
        }

        public string AsString()
        {
            return value;
        }

        public bool AsBoolean()
        {
            return bool.Parse(value);
        }

        public void ChangeFrom(object sender, object value)
        {
            this.value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace ParametersManager.Valorizations.Parameters
{
    public interface IParameter
    {
        string Id { get; }

        /// <summary>
        /// The attribute of that name, or null when the parameter has none.
        /// </summary>
        IAttribute GetAttribute(string name);
    }

    public class Parameter : IParameter
    {
        private readonly Dictionary<string, IAttribute> attributes = new Dictionary<string, IAttribute>();

        public Parameter(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public IAttribute GetAttribute(string name)
        {
            IAttribute attribute;
            attributes.TryGetValue(name, out attribute);
            return attribute;
        }

        public void SetAttribute(string name, string value)
        {
            attributes[name] = new ParameterAttribute(value);
        }
    }

    public class ParameterGroup
    {
        private readonly List<IParameter> members = new List<IParameter>();

        /// <summary>
        /// A new list of the members each call, in their order.
        /// </summary>
        public List<IParameter> GetParameters()
        {
            return new List<IParameter>(members);
        }

        public IParameter GetParameter(string id)
        {
            return members.FirstOrDefault(parameter => parameter.Id == id);
        }

        public void Add(IParameter parameter)
        {
            if (!members.Contains(parameter))
            {
                members.Add(parameter);
            }
        }

        public void Remove(IParameter parameter)
        {
            members.Remove(parameter);
        }
    }

    public class ParameterModel
    {
        private readonly Dictionary<string, ParameterGroup> groups = new Dictionary<string, ParameterGroup>();

        /// <summary>
        /// The group of that name; a name not yet used gives a new empty group.
        /// </summary>
        public ParameterGroup GetGroup(string name)
        {
            ParameterGroup group;
            if (!groups.TryGetValue(name, out group))
            {
                group = new ParameterGroup();
                groups[name] = group;
            }
            return group;
        }
    }
}

namespace ParametersManager.Architecture
{
    /// <summary>
    /// Holds the parameter models of one drive.
    /// </summary>
    public class ParametersManagerBrick
    {
        private readonly Dictionary<string, ParameterModel> models = new Dictionary<string, ParameterModel>();

        /// <summary>
        /// The model of that name, or null.
        /// </summary>
        public ParameterModel GetModel(string name)
        {
            ParameterModel model;
            models.TryGetValue(name, out model);
            return model;
        }

        /// <summary>
        /// Reads a data file: each Model element holds Parameter elements; a parameter's Groups
        /// attribute lists the groups it stands in, separated by spaces, and every other XML
        /// attribute becomes one of its attributes.
        /// </summary>
        public static ParametersManagerBrick Load(string path)
        {
            ParametersManagerBrick brick = new ParametersManagerBrick();
            foreach (XElement modelElement in XDocument.Load(path).Root.Elements("Model"))
            {
                ParameterModel model = new ParameterModel();
                foreach (XElement parameterElement in modelElement.Elements("Parameter"))
                {
                    Parameter parameter = new Parameter((string)parameterElement.Attribute("Id"));
                    foreach (XAttribute attribute in parameterElement.Attributes())
                    {
                        if (attribute.Name != "Id" && attribute.Name != "Groups")
                        {
                            parameter.SetAttribute(attribute.Name.LocalName, attribute.Value);
                        }
                    }
                    foreach (string group in ((string)parameterElement.Attribute("Groups") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        model.GetGroup(group).Add(parameter);
                    }
                }
                brick.models[(string)modelElement.Attribute("Name")] = model;
            }
            return brick;
        }
    }
}
