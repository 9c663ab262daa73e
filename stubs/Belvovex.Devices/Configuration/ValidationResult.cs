// Stand-in for the maker's device library (Belvovex.Devices.dll): the outcome of checking a configuration.
using System.Collections.Generic;
using System.Linq;

namespace Belvovex.Devices.Configuration
{
    /// <summary>Passed when none of its notices is an error; an empty result passes.</summary>
    public class ValidationResult
    {
        public ValidationResult()
            : this(new ValidationNotice[0])
        {
        }

        public ValidationResult(ValidationNotice[] notices)
        {
            Notices = notices ?? new ValidationNotice[0];
        }

        public IList<ValidationNotice> Notices { get; private set; }

        public bool Passed
        {
            get { return Notices.All(notice => !notice.IsError); }
        }
    }

    /// <summary>One finding of a check: a message, and whether it blocks the configuration.</summary>
    public class ValidationNotice
    {
        public ValidationNotice(string message, bool isError)
        {
            Message = message;
            IsError = isError;
        }

        public string Message { get; private set; }

        public bool IsError { get; private set; }
    }
}
