// 只被引用(using)的命名空间
namespace FenreZa.BD
{
}

namespace OBDAVIA.model
{
}
