/*
 * Argument type with only an empty constructor and no members.
 */
using GameUpdateService;

namespace GameInfoService.ServiceProviders
{
    public class US4InitArgs
    {
        public US4InitArgs()
        {
        }
    }
}
