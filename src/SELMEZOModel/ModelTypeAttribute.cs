/*
 * Attribute pairing a DataTransType with a TopicType. No AttributeUsage is given, so the .NET
 * defaults apply: any target, once per target, inherited.
 */
using System;

namespace MachineLib.SELMEZOModel
{
    public class ModelTypeAttribute : Attribute
    {
        DataTransType dataTranstype;

        public DataTransType dataTransType
        {
            get { return dataTranstype; }
            set { dataTranstype = value; }
        }

        TopicType topictype;

        public TopicType topicType
        {
            get { return topictype; }
            set { topictype = value; }
        }

        /// <summary>
        /// The parameterless form leaves both properties at their enum's zero value.
        /// </summary>
        public ModelTypeAttribute()
        {

        }

        public ModelTypeAttribute(DataTransType dataTransType, TopicType topicType)
        {
            this.dataTransType = dataTransType;
            this.topicType = topicType;
        }

    }
}
