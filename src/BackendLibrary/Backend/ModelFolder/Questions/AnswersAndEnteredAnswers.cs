/*
 * Holds the answer types for fields. Answer is one selectable option, with its Value used as both
 * title and string form. EnteredAnswer ties a value to a field by QuestionId, which survives
 * saving while the Field reference does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Forms;
using TorriDor;

namespace BackendLibrary.Backend.ModelFolder.Questions
{
    /// <summary>An option of a select field / combobox question</summary>
    [Serializable]
    [DataContract]
    public class Answer : ILpSelectable
    {
        [DataMember] public int Id;
        [DataMember] public int Priority;
        [DataMember] public string Value;

        public Answer(int id, int priority, string value)
        {
            Id = id;
            Priority = priority;
            Value = value;
        }

        public int GetId()
        {
            return Id;
        }

        public string GetTitle()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// The answer entered for a field: a string (text, date dd.MM.yyyy, time HH:mm), a bool (toggle), option ids (select)
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(List<int>))]
    public class EnteredAnswer
    {
        [DataMember] public int QuestionId;
        /// <summary>
        /// Holds a string, a bool or option ids. The KnownType on List&lt;int&gt; lets DataContract
        /// serialization write and read a List&lt;int&gt; stored here.
        /// </summary>
        [DataMember] public object Value;
        /// <summary>
        /// Not saved, so it is null after loading; QuestionId is what links a loaded answer to its
        /// field.
        /// </summary>
        [IgnoreDataMember] [NonSerialized] public Field Field;

        public EnteredAnswer(Field field, object value)
        {
            Field = field;
            // A null field gives QuestionId 0.
            QuestionId = field == null ? 0 : field.Id;
            Value = value;
        }

        public override string ToString()
        {
            if (Value == null)
                return "";
            // Written in lower case ("true"/"false"), unlike bool.ToString(), which gives "True".
            if (Value is bool)
                return (bool) Value ? "true" : "false";
            // Option ids are joined with commas, so [2, 5, 9] becomes "2,5,9". A string is not an
            // IEnumerable<int>, so text falls through to Value.ToString().
            var ids = Value as IEnumerable<int>;
            if (ids != null)
                return string.Join(",", ids.Select(id => id.ToString()));
            return Value.ToString();
        }
    }
}
