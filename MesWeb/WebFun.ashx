<%@ WebHandler Language="C#" Class="MesWebFun.WebFun" %>
