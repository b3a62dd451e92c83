/*
 * Two-valued outcome code, Success or Failure, visible only inside its assembly.
 */
namespace App
{
    internal enum ResultCode
    {
        Success,
        Failure
    }
}
