using System.Runtime.CompilerServices;
using System.Windows;

[assembly: InternalsVisibleTo("SCalc.FunctionalTest")] 
[assembly: InternalsVisibleTo("SCalc.UnitTest")] 

// 只读依赖关系字典的位置
// (当未找到页面，
// 应用程序或任何主题专用资源字典中
//)
[assembly: ThemeInfo(
    ResourceDictionaryLocation.None, //主题特定的资源词典位置
    //(当资源未在页面中找到时使用
    //の場所，または应用程序の资源词典内)
    ResourceDictionaryLocation.SourceAssembly //通用资源词典位置
    //(当找不到资源时使用此选项
    //页面,
    //應用程式或任何主题特定资源词典中
    //)
)]
