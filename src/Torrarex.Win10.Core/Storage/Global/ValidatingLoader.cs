using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Torrarex.Win10.Core.Errors;
using Torrarex.Win10.Core.Utils;
using Torrarex.Win10.Utils.CoreError;

namespace Torrarex.Win10.Core.Storage.Global
{
    /// <summary>
    /// Loads a [DataContract] JSON file from the global storage and validates it.
    /// </summary>
    public abstract class ValidatingLoader<T> where T : class
    {
        private readonly IGlobalStorage _globalStorage;
        private readonly ICoreExceptionHelper _coreExceptionHelper;

        protected ValidatingLoader(IGlobalStorage globalStorage, ICoreExceptionHelper coreExceptionHelper)
        {
            _globalStorage = globalStorage;
            _coreExceptionHelper = coreExceptionHelper;
        }

        protected abstract GlobalDataType DataType { get; }

        protected abstract int GroupId { get; }

        /// <summary>
        /// Reads, deserializes and validates the file; on any failure hands a CoreException to the callback and returns null.
        /// </summary>
        /// <param name="groupId">Group of the file in the storage</param>
        /// <param name="fileName">Name of the file</param>
        /// <param name="isRequired">Whether a missing file is a failure, or just gives null</param>
        /// <param name="failedCallback">Gets the failure</param>
        protected async Task<T> LoadAndValidateWithHandlingAsync(int groupId, string fileName, bool isRequired, Action<CoreException> failedCallback)
        {
            try
            {
                var content = await _globalStorage.ReadFileAsync(DataType, groupId, fileName);
                if (content == null)
                {
                    if (!isRequired)
                        return null;
                    throw new CoreException(CoreError.FileNotFound, fileName + " of group " + groupId + " was not found");
                }
                T data;
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
                {
                    data = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
                }
                Validate(data);
                return data;
            }
            catch (Exception exception)
            {
                failedCallback?.Invoke(_coreExceptionHelper.Handle(exception, CoreError.InvalidFormat));
                return null;
            }
        }

        /// <summary>
        /// Refuses empty data and a null [MustBe] member.
        /// </summary>
        protected virtual void Validate(T data)
        {
            if (data == null)
                ThrowException("the file is empty", null);
            var missing = typeof(T).GetProperties().FirstOrDefault(p => p.IsDefined(typeof(MustBeAttribute)) && p.GetValue(data) == null);
            if (missing != null)
                ThrowException(missing.Name + " is missing", null);
        }

        protected void ThrowException(string message, Exception innerException)
        {
            throw new CoreException(CoreError.ValidationFailed, DataType + " data of group " + GroupId + " is invalid: " + message, innerException);
        }
    }
}
